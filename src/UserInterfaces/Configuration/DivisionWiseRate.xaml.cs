/*
 * User control for division-wise rates that loads its layout and binds it to a new
 * DivisionWiseRateViewModel for each control instance.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel.Configuration;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for DivisionWiseRate.xaml
    /// </summary>
    public partial class DivisionWiseRate : UserControl
    {
        public DivisionWiseRate()
        {
            InitializeComponent();
            DataContext = new DivisionWiseRateViewModel();
        }
    }
}
