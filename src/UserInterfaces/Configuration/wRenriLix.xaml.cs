/*
 * Window code-behind that loads its markup and then binds to a new vmRenriLix, which holds all of
 * its behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;
using POS.ViewModel.Configuration;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for wRenriLix.xaml
    /// </summary>
    public partial class wRenriLix : Window
    {
        public wRenriLix()
        {
            InitializeComponent();
            DataContext = new vmRenriLix();
        }


    }
}
