/*
 * Backs a WPF window described in XAML; its constructor only calls InitializeComponent to build
 * the declared elements and bindings.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Party_Ageing_Report.xaml
    /// </summary>
    public partial class Party_Ageing_Report : Window
    {
        public Party_Ageing_Report()
        {
            InitializeComponent();
        } 
    }
}
