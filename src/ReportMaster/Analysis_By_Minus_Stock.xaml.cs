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
    /// Interaction logic for Analysis_By_Minus_Stock.xaml
    /// </summary>
    public partial class Analysis_By_Minus_Stock : Window
    {
        public Analysis_By_Minus_Stock()
        {
            InitializeComponent();
        }
    }
}
