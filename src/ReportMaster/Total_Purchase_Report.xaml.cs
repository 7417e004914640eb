/*
 * Code-behind for a report window; its constructor only builds the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Total_Purchase_Report.xaml
    /// </summary>
    public partial class Total_Purchase_Report : Window
    {
        public Total_Purchase_Report()
        {
            InitializeComponent();
        }
    }
}
