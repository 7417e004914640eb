/*
 * User control that builds its XAML layout and binds it to a new ItemMultiDivisionMappingViewModel
 * created for each instance.
 */
using POS.ViewModel;
using System.Windows.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ItemMultiDivisionMapping.xaml
    /// </summary>
    public partial class ItemMultiDivisionMapping : UserControl
    {
        public ItemMultiDivisionMapping()
        {
            InitializeComponent();
            this.DataContext = new ItemMultiDivisionMappingViewModel();
        }
    }
}
