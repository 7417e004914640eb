/*
 * Code-behind for a user control whose work lives in VehicleCustomizeViewModel. The constructor
 * loads the markup and then sets a new instance as its data context.
 */
using System.Windows;
using System.Windows.Controls;



using POS.ViewModel;

using Syncfusion.UI.Xaml.Grid;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for VehicleCustomize.xaml
    /// </summary>
    public partial class VehicleCustomize : UserControl
    {


        #region Construtors
        public VehicleCustomize()
        {
            InitializeComponent();
            var vm = new VehicleCustomizeViewModel();

            DataContext = vm;
        }
        #endregion

    }
}
