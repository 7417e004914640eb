/*
 * Window whose constructor only loads its XAML; it assigns no DataContext, so bindings need one
 * set after construction.
 */
using POS.ViewModel.Transaction;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for wInterestCalculate.xaml
    /// </summary>
    public partial class wInterestCalculate : Window
    {
        public wInterestCalculate()
        {
            InitializeComponent();
        }
    }
}
