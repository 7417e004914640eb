/*
 * Backs a WPF window whose layout is declared in XAML; construction only calls
 * InitializeComponent, which creates the declared elements and bindings.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Purchase_Return_Register_Report.xaml
    /// </summary>
    public partial class Purchase_Return_Register_Report : Window
    {
        public Purchase_Return_Register_Report()
        {
            InitializeComponent();
        }       
    }
}
