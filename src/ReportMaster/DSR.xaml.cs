/*
 * Code-behind for a WPF window whose constructor only builds the XAML-defined layout, nothing
 * else.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using Dapper;
using Newtonsoft.Json;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for DSR.xaml
    /// </summary>
    public partial class DSR : Window
    {
        public DSR()
        {
            InitializeComponent();
        }
    }
}
