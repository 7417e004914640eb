/*
 * Code-behind for a WPF window whose content is declared in XAML; the constructor only calls
 * InitializeComponent to load it.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Party_Payment_Book.xaml
    /// </summary>
    public partial class Party_Payment_Book : Window
    {
        public Party_Payment_Book()
        {
            InitializeComponent();
        }
    }
}
