/*
 * Window code-behind whose constructor only builds the XAML-declared layout; any data context or
 * bindings must come from the XAML or the caller.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibrary;
using POS.Controls;
using POS.ViewModel;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Worse_Sales_Analysis_Report.xaml
    /// </summary>
    public partial class Worse_Sales_Analysis_Report : Window
    {
        public Worse_Sales_Analysis_Report()
        {
            InitializeComponent();
        }
    }
}
