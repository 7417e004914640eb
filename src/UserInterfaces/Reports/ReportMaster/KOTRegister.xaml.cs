/*
 * Code-behind for a WPF window; the constructor loads the XAML markup and the class carries no
 * further behaviour.
 */
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for KOTRegister.xaml
    /// </summary>
    public partial class KOTRegister : Window
    {
        public KOTRegister()
        {
            InitializeComponent();
        }
    }
}
