/*
 * Mapping control bound to an ItemCategoryMapping1ViewModel that moves keyboard focus to its first
 * focusable element when it loads.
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
    /// Interaction logic for ItemCategoryMapping1.xaml
    /// </summary>
    public partial class ItemCategoryMapping1 : UserControl
    {
        public ItemCategoryMapping1()
        {
            try
            {
                InitializeComponent();
                this.DataContext = new ItemCategoryMapping1ViewModel();
                // Focus moves on Loaded rather than in the constructor, because the element tree
                // is not yet in place during construction.
                this.Loaded += (sender, e) =>
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                };

            }
            catch (Exception ex)
            {

            }
        }
    }
}
