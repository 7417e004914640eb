/*
 * Code-behind for a user control with no logic of its own: it loads the markup, then makes a new
 * BatchEditViewModel the data context for its bindings.
 */
using System.Windows;
using System.Windows.Controls;



using POS.ViewModel;

using Syncfusion.UI.Xaml.Grid;
namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for BatchUpdate.xaml
    /// </summary>
    public partial class BatchUpdate : UserControl
    {


        #region Construtors
        public BatchUpdate()
        {
            InitializeComponent();
            var vm = new BatchEditViewModel();

            DataContext = vm;
        }
        #endregion

    }
}
