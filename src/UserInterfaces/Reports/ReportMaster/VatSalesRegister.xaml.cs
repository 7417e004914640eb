/*
 * A window whose constructor only loads its XAML markup. MessageBox and Keys are aliased to WPF
 * types because System.Windows.Forms is imported too.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Keys = System.Windows.Input.Key;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for VatSalesRegister.xaml
    /// </summary>
    public partial class VatSalesRegister : Window
    {
         
        public VatSalesRegister()
        {
            InitializeComponent();
        }
    }
}
