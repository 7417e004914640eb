/*
 * User control that builds its XAML layout and binds it to a new LocationItemStockMappingViewModel
 * created for every instance of the control.
 */
using POS.ViewModel.Configuration;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for Location_ItemStockMapping.xaml
    /// </summary>
    public partial class Location_ItemStockMapping : UserControl
    {
        public Location_ItemStockMapping()
        {
            InitializeComponent();
            this.DataContext = new LocationItemStockMappingViewModel();
        }
    }
}
