/*
 * Rate setting control bound to a new RateSettingViewModel that moves keyboard focus to its first
 * focusable element once loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.ViewModel;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for RateSetting.xaml
    /// </summary>
    public partial class RateSetting : UserControl
    {
        public RateSetting()
        {
            // Exceptions thrown while building the view or its view model are caught and ignored.
            try
            {
                InitializeComponent();
                this.DataContext = new RateSettingViewModel();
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
