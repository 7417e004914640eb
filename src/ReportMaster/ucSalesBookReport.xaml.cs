/*
 * Window code-behind whose constructor only builds the XAML layout; no data context or event
 * handlers are wired up in this code.
 */
using ImsPosLibrary;
using POS.Controls;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for ucSalesBookReport.xaml
    /// </summary>
    public partial class ucSalesBookReport : Window
    {
        public ucSalesBookReport()
        {
            InitializeComponent();

        }

    }
}
