/*
 * Window for KOT categories, bound to a new vmKotCategoryMaster, that closes on the Escape key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.ViewModel.Configuration;
using POS.Library;
using System.Windows.Threading;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for KotCategoryMaster.xaml
    /// </summary>
    public partial class KotCategoryMaster : Window
    {
        public KotCategoryMaster()
        {
            InitializeComponent();
            DataContext = new vmKotCategoryMaster();
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels down from the window, so Escape closes it even when a focused
            // child would otherwise handle the key.
            if (e.Key == Key.Escape)
                this.Close();
        }
    }
}
