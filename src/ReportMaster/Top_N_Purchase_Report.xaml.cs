/*
 * Code-behind for a report window; its constructor only builds the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Top_N_Purchase_Report.xaml
    /// </summary>
    public partial class Top_N_Purchase_Report : Window
    {
        public Top_N_Purchase_Report()
        {
            InitializeComponent();
        }
    }
}
