/*
 * Window that creates its own category view model, fills the category list once the window has
 * loaded, and closes on the close button.
 */
using System.Windows;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ItemCategorySetting.xaml
    /// </summary>
    public partial class ItemCategorySetting : Window
    {
        public ItemCategorySetting()
        {
            InitializeComponent();
            // The handler runs only at load time, after the next line has set DataContext, so its
            // cast finds the view model.
            this.Loaded += new RoutedEventHandler(ItemCategorySetting_Loaded);
            this.DataContext = new ItemCategorySettingViewModel();
        }

        /// <summary>
        /// Relies on DataContext still holding an ItemCategorySettingViewModel when the window
        /// loads.
        /// </summary>
        void ItemCategorySetting_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ItemCategorySettingViewModel).LoadCategoryList();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
