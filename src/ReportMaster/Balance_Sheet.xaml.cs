/*
 * Code-behind for a WPF window whose constructor only builds the XAML-defined layout, nothing
 * else.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Balance_Sheet.xaml
    /// </summary>
    public partial class Balance_Sheet : Window
    {
        public Balance_Sheet()
        {
            InitializeComponent();
        }
    }
}
