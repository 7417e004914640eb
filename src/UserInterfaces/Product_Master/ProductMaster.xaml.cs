/*
 * Builds the product master layout and one ProductViewModel that serves as its data context. Key
 * presses in combo boxes pass the key, the combo box, its DisplayMemberPath and that view model's
 * PTreeVM to LocalSettings.TreeComboSearch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ImsPosLibrary.Models;
using POS.ViewModel;
using System.Windows.Forms.VisualStyles;
using POS.Controls;

namespace POS.UserInterfaces.Product_Master
{
    /// <summary>
    /// Interaction logic for ProductMaster.xaml
    /// </summary>
    public partial class ProductMaster : UserControl
    {
        private ProductViewModel ProductVm;
        
        public ProductMaster()
        {
            InitializeComponent();
            // One instance feeds both the XAML bindings and the combo box key handler.
            DataContext = ProductVm = new ProductViewModel();
        }
        
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
        }



        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            POS.Library.LocalSettings.TreeComboSearch(sender as ComboBox, e.Key, ProductVm.PTreeVM, (sender as ComboBox).DisplayMemberPath);
        }



  
    }
}
