/*
 * User control whose constructor only loads its XAML; with no DataContext set, bindings use the
 * one inherited from its host.
 */
using POS.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Transaction
{
    /// <summary>
    /// Interaction logic for VehicleDetail.xaml
    /// </summary>
    public partial class VehicleDetail : UserControl
    {
        public VehicleDetail()
        {
            InitializeComponent();
        }

    }
}
