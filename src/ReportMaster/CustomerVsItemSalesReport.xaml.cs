/*
 * Code-behind for a WPF window that only builds its XAML-defined layout.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    public partial class CustomerVsItemSalesReport : Window
    {
        public CustomerVsItemSalesReport()
        {
            InitializeComponent();
        }

      
    }
}
