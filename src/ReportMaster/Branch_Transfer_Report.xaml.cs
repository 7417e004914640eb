/*
 * Code-behind for a WPF window whose constructor only builds the XAML-defined layout, nothing
 * else.
 */
using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    public partial class Branch_Transfer_Report : Window
    {
        public Branch_Transfer_Report()
        {
            InitializeComponent();
        }
    }
}
