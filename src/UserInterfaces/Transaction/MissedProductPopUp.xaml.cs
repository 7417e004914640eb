/*
 * Displays a window whose bindings resolve against the ImportFile object supplied by the caller,
 * which becomes its data context.
 */
using System.Windows;
using POS.UserInterfaces.Transaction;
using Microsoft.Win32;
using POS.ViewModel;
using POS.ViewModel.Transaction;
using System.Windows.Controls;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for MissedProductPopUp.xaml
    /// </summary>
    public partial class MissedProductPopUp : Window

    {
        public MissedProductPopUp(ImportFile IF )
        {
            InitializeComponent();
            this.DataContext = IF;
          
        }

    }
}
