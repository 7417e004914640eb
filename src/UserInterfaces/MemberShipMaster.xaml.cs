/*
 * User control that binds to a MemberViewModel created with a null argument, gives it the
 * DataReport element, and moves focus forward on load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using POS.Controls;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for MemberShipMaster.xaml
    /// </summary>
    public partial class MemberShipMaster : UserControl
    {
        public MemberShipMaster()
        {
            InitializeComponent();
            // The initializer hands DataReport to the view model, so it must come after
            // InitializeComponent has created that element.
            this.DataContext = new POS.ViewModel.MemberViewModel(null)
            {
                datagridData=DataReport
            };
            // Moves focus to the next focusable element after loading.
            this.Loaded += new RoutedEventHandler((sender, e) => { this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)); });
        }
    }

}
