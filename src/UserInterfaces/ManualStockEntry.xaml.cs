/*
 * User control that binds to its own new ManualStockEntryViewModel and moves keyboard focus into
 * the form as it loads.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for ManualStockEntry.xaml
    /// </summary>
    public partial class ManualStockEntry : UserControl
    {
        public ManualStockEntry()
        {
            InitializeComponent();
            this.DataContext = new ManualStockEntryViewModel();
            // Once the control has loaded, focus moves to the next focusable element, so typing
            // can begin without a click.
            this.Loaded += new RoutedEventHandler((sender, e) => { this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); });
        }
    }
}
