/*
 * Window code-behind that only builds the report layout declared in its XAML; nothing else is set
 * here.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Annex13Report.xaml
    /// </summary>
    public partial class Annex13Report : Window
    {
        public Annex13Report()
        {
            InitializeComponent();
        }
    }
}
