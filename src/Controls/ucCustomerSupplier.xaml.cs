/*
 * The IsSupplier dependency property switches the control between a customer view and a supplier
 * view. Its change callback shows one of the named Customer and Supplier elements, hides the
 * other, and sets the GBox header to match.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucCustomerSupplier.xaml
    /// </summary>
    public partial class ucCustomerSupplier : UserControl
    {
        /// <summary>
        /// The default is false, and the callback runs only when the value actually changes. A
        /// control left at false therefore keeps whatever visibility and header its markup gives
        /// it.
        /// </summary>
        public static readonly DependencyProperty IsSupplierProperty =
           DependencyProperty.Register("IsSupplier", typeof(bool), typeof(ucCustomerSupplier),
           new PropertyMetadata(false, IsSupplierChanged));


        /// <summary>
        /// The code assumes d is this control type, because the property is registered on
        /// ucCustomerSupplier.
        /// </summary>
        private static void IsSupplierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucCustomerSupplier uc = d as ucCustomerSupplier;
            uc.Supplier.Visibility = Visibility.Hidden;
            if ((bool)e.NewValue)
            {
                uc.Customer.Visibility = Visibility.Hidden;
                uc.Supplier.Visibility = Visibility.Visible;
                uc.GBox.Header = "Supplier Account";
            }
            else
            {
                uc.Customer.Visibility = Visibility.Visible;
                uc.Supplier.Visibility = Visibility.Hidden;
                uc.GBox.Header = "Customer Account";

            }
        }
        /// <summary>
        /// Bindings and styles set the value through SetValue directly and skip this wrapper, so
        /// any reaction to a change belongs in IsSupplierChanged.
        /// </summary>
        public bool IsSupplier
        {
            get
            {
                return (bool)GetValue(IsSupplierProperty);
            }
            set
            {
                SetValue(IsSupplierProperty, value);
            }
        }
        public ucCustomerSupplier()
        {
            InitializeComponent();
        }
    }
}
