/*
 * Code-behind for a WPF window whose content is declared in XAML; the constructor only calls
 * InitializeComponent to build it.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Purchase_Register_Report.xaml
    /// </summary>
    public partial class Purchase_Register_Report : Window
    {
        public Purchase_Register_Report()
        {
            InitializeComponent();
        }      
    }
}
