/*
 * Window code-behind whose constructor only builds the XAML-declared layout; no data context or
 * event handlers are assigned in this code.
 */
using ImsPosLibrary;
using System.Windows;
using System.Windows.Controls;
using POS.Controls;
using POS.ViewModel;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Voucher_Book.xaml
    /// </summary>
    public partial class Voucher_Book : Window
    {
        public Voucher_Book()
        {
            InitializeComponent();
        }

    }

}
