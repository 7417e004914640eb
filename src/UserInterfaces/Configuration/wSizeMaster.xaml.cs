/*
 * Window code-behind that loads its markup and then binds to a new vmSizeMaster, which holds all
 * of its behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel;
using POS.ViewModel.Configuration;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for wSizeMaster.xaml
    /// </summary>
    public partial class wSizeMaster : Window
    {
        public wSizeMaster()
        {
            InitializeComponent();
            DataContext = new vmSizeMaster();
        }


    }
}
