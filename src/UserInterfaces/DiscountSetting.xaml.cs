/*
 * Hosts the discount settings view on a new DiscountSettingViewModel and, once the control has
 * loaded, shows or hides its save button and one of two load buttons according to two public
 * flags.
 */
using Syncfusion.UI.Xaml.Grid;
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Interaction logic for DiscountSetting.xaml
    /// </summary>
    public partial class DiscountSetting : UserControl
    {
        /// <summary>
        /// Both flags are read only in the Loaded handler, so a host must set them after
        /// constructing the control and before it loads. The constructor's defaults show the save
        /// button and treat the user as a non-member.
        /// </summary>
        public bool isSaveButtonShow { get; set; }

        public bool isSchemeMember { get; set; }

        private static string _VMname;
        /// <summary>
        /// Returns the name the constructor writes, so it stays null until the first instance is
        /// built.
        /// </summary>
        public static string VMNAME
        {
            get { return _VMname; }
        }

        public DiscountSetting()
        {
            _VMname = "DisCountSettingViewModel";
            InitializeComponent();
            this.DataContext = new DiscountSettingViewModel();
            isSaveButtonShow = true;
            isSchemeMember = false;
            this.Loaded += UcActionBar_Loaded;
        }

        private void UcActionBar_Loaded(object sender, RoutedEventArgs e)
        {
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            // Hidden keeps each button's layout space. Exactly one load button is visible: the
            // member one when isSchemeMember is true, the plain one otherwise.
            if (isSaveButtonShow)
                SaveButton.Visibility = System.Windows.Visibility.Visible;
            else
                SaveButton.Visibility = System.Windows.Visibility.Hidden;

            if(isSchemeMember)
            {
                LoadButtonForMember.Visibility = System.Windows.Visibility.Visible;
                LoadButton.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                LoadButtonForMember.Visibility = System.Windows.Visibility.Hidden;
                LoadButton.Visibility = System.Windows.Visibility.Visible;
            }



        }

    }
}
