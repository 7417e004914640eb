/*
 * Code-behind for a stock-valuation options control. Three dependency properties drive two panels:
 * HOrientation sets the orientation of stackPanelPrice, ValuationPriceVisibility sets whether that
 * same panel is shown, and ValuationMethodVisibility sets whether StackPanelValuationMethod is
 * shown. Clicking the enable check box clears the two stock text boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucStockValuation.xaml
    /// </summary>
    public partial class ucStockValuation : UserControl
    {
        public ucStockValuation()
        {
            InitializeComponent();
        }

        #region HOrientation
        public bool HOrientation
        {
            get { return (bool)GetValue(HOrientationProperty); }
            set { SetValue(HOrientationProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HOrientation.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HOrientationProperty =
            DependencyProperty.Register("HOrientation", typeof(bool), typeof(ucStockValuation), new PropertyMetadata(false, new PropertyChangedCallback(HOrientationChange)));


        /// <summary>
        /// Called only when HOrientation changes, so the default false leaves the XAML orientation
        /// in place.
        /// </summary>
        private static void HOrientationChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as ucStockValuation;
            if (parent != null)
            {
                if ((bool)e.NewValue)
                {
                    parent.stackPanelPrice.Orientation = Orientation.Horizontal;
                }
                else
                {
                    parent.stackPanelPrice.Orientation = Orientation.Vertical;
                }
            }
        }
        #endregion

        #region ValuationPrice

        // Using a DependencyProperty as the backing store for ValuationPriceVisibility.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValuationPriceVisibilityProperty =
            DependencyProperty.Register("ValuationPriceVisibility", typeof(Visibility), typeof(ucStockValuation),
                new PropertyMetadata(Visibility.Collapsed, ValuationPriceVisibilityChanged));

        private static void ValuationPriceVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucStockValuation)d).stackPanelPrice.Visibility = (Visibility)e.NewValue;
        }

        public Visibility ValuationPriceVisibility {
            get { return (Visibility)GetValue(ValuationPriceVisibilityProperty); }
            set { SetValue(ValuationPriceVisibilityProperty, value); }
        }
        #endregion

        #region ValuationMethod

        // Using a DependencyProperty as the backing store for ValuationMethodVisibility.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValuationMethodVisibilityProperty =
            DependencyProperty.Register("ValuationMethodVisibility", typeof(Visibility), typeof(ucStockValuation),
                new PropertyMetadata(Visibility.Visible, ValuationMethodVisibilityPropertyChanged));

        private static void ValuationMethodVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ucStockValuation).StackPanelValuationMethod.Visibility = (Visibility)e.NewValue;
        }

        public Visibility ValuationMethodVisibility
        {
            get { return (Visibility)GetValue(ValuationMethodVisibilityProperty); }
            set { SetValue(ValuationMethodVisibilityProperty, value); }
        }
        #endregion

        /// <summary>
        /// Clears both Tb_CSTOCK and Tb_OSTOCK on every click, whether the box is being checked or
        /// unchecked.
        /// </summary>
        private void chkEnableStockValuation_Click(object sender, RoutedEventArgs e)
        {
            Tb_CSTOCK.Text = string.Empty;
            Tb_OSTOCK.Text = String.Empty;
        }

        
    }
}
