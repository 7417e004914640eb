/*
 * User control for item search, bound to a new ItemSearchViewModel created for each instance in
 * the constructor.
 */
using System.Windows.Controls;

namespace POS.UserInterfaces.Utilities
{
    /// <summary>
    /// Interaction logic for ItemSearch.xaml
    /// </summary>
    public partial class ItemSearch : UserControl
    {
        public ItemSearch()
        {
            InitializeComponent();
            this.DataContext = new ViewModel.ItemSearchViewModel();
        }
    }
}
