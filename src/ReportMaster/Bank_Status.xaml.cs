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
    /// Interaction logic for Bank_Status.xaml
    /// </summary>
    public partial class Bank_Status : Window
    {
        public Bank_Status()
        {
            InitializeComponent();
        }
    }
}
