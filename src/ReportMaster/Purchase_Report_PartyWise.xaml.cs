/*
 * Code-behind for a WPF window defined in XAML; its constructor does no more than call
 * InitializeComponent to load that markup.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Purchase_Report_PartyWise.xaml
    /// </summary>
    public partial class Purchase_Report_PartyWise : Window
    {
        public Purchase_Report_PartyWise()
        {
            InitializeComponent();
        }
    }
}
