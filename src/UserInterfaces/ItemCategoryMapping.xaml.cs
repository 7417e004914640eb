/*
 * User control for item category mapping that binds to a new ItemCategoryMappingViewModel and
 * moves keyboard focus to its first focusable element once loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Windows.Controls.Grid;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ItemCategoryMapping.xaml
    /// </summary>
    public partial class ItemCategoryMapping : UserControl
    {
        public ItemCategoryMapping()
        {
            // An exception from building the view or its view model is caught and ignored, so
            // construction still returns.
            try
            {
                InitializeComponent();
                this.DataContext = new ItemCategoryMappingViewModel();
                this.Loaded += (sender, e) =>
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                };

            }
            catch (Exception ex)
            {

            }
        }



        private void CatName_Changed(object sender, StyleChangedEventArgs e)
        {
           
        }
    }
}
