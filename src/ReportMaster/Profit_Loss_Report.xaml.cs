/*
 * Backs a WPF window defined in XAML; the constructor only runs InitializeComponent to build its
 * declared content.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Profit_Loss_Report.xaml
    /// </summary>
    public partial class Profit_Loss_Report : Window
    {
        public Profit_Loss_Report()
        {
            InitializeComponent();
        }      
    }
}
