/*
 * Code-behind for a WPF window that only builds its XAML-defined layout in the constructor, with
 * no further code.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Bank_Statement.xaml
    /// </summary>
    public partial class Bank_Statement : Window
    {
        public Bank_Statement()
        {
            InitializeComponent();
        }
    }
}
