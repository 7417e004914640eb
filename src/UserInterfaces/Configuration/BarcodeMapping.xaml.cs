/*
 * Creates the barcode mapping screen, binds it to a new BarcodeMappingViewModel, and once it has
 * loaded moves keyboard focus onward so input starts in a focusable child.
 */
using ImsPosLibraryCore.Helper;
using POS.Library;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.UserInterfaces.Configuration
{
    /// <summary>
    /// Interaction logic for BarcodeMapping.xaml
    /// </summary>
    public partial class BarcodeMapping : UserControl
    {
        public BarcodeMapping()
        {
            InitializeComponent();
            ViewModel.Configuration.BarcodeMappingViewModel vmBarcode = new ViewModel.Configuration.BarcodeMappingViewModel();
            DataContext = vmBarcode;
            this.Loaded += BarcodeMapping_Loaded;
        }

        private void BarcodeMapping_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Focus moves from the control to the next element in tab order, and any exception
                // is swallowed so loading still completes.
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            catch (Exception)
            { }
        }
    }
}
