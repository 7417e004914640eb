/*
 * Window for default user rights whose constructor only loads the XAML layout and assigns no data
 * context of its own.
 */
using System.Windows;
using System.Windows.Controls;
using POS.ViewModel.Configuration;
using ImsPosLibraryCore.Helper;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for DefaultUserRightsPopUp.xaml
    /// </summary>
    public partial class DefaultUserRightsPopUp : Window
    {
        public DefaultUserRightsPopUp()
        {
            InitializeComponent();
        }
        
    }
    
}
