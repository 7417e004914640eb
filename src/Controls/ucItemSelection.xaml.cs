/*
 * Wraps a combo box and a barcode element in a control whose three dependency properties push
 * their values onto those children. BarcodeVisibility and ComboWidth update the children through
 * property-changed callbacks, so a new value reaches them only when it differs from the stored
 * one.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibrary;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucItemSelection.xaml
    /// </summary>
    public partial class ucItemSelection : UserControl
    {
        #region Properties
        /// <summary>
        /// The default is true, so the callback first runs when the value becomes false. Until then
        /// the barcode element keeps the visibility set in the markup.
        /// </summary>
        public static readonly DependencyProperty BarcodeVisibilityProperty = DependencyProperty.Register(nameof(BarcodeVisibility), typeof(bool), typeof(ucItemSelection), new PropertyMetadata(true, BarcodeVisibilityChanged));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(ucItemSelection), new PropertyMetadata(null));
        public static readonly DependencyProperty ComboWidthProperty = DependencyProperty.Register(nameof(ComboWidth), typeof(double), typeof(ucItemSelection), new PropertyMetadata(200.0d, ComboWidthChange));


        /// <summary>
        /// Runs only on an actual change. Setting 200 while the stored value is still the default
        /// 200 leaves ItemCombo.Width at its markup width.
        /// </summary>
        private static void ComboWidthChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ucItemSelection).ItemCombo.Width = (double)e.NewValue;
        }

        public object SelectedItem
        {
            // Returns the combo's live selection rather than the value stored by the setter. The
            // setter's dependency property has no callback, so storing a value does not change the
            // combo.
            get { return ItemCombo.SelectedItem; }
            set { SetValue(SelectedItemProperty, value); }
        }

        public double ComboWidth
        {
            get { return ItemCombo.Width; }
            set { SetValue(ComboWidthProperty, value); }
        }

        private static void BarcodeVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ucItemSelection;
            if (!(bool)e.NewValue)
            {
                control.Barcode.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.Barcode.Visibility = Visibility.Visible;
            }
        }

        public bool BarcodeVisibility
        {
            get { return (bool)GetValue(BarcodeVisibilityProperty); }
            set { SetValue(BarcodeVisibilityProperty, value); }
        }
        #endregion

        public ucItemSelection()
        {
            InitializeComponent();
            this.Loaded += ucItemSelection_Loaded;
        }

        private void ucItemSelection_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
