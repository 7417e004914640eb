/*
 * Code-behind for a summary/detail selector whose MainStackPanel switches between horizontal and
 * vertical layout through the HOrientation dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucSummaryDetail.xaml
    /// </summary>
    public partial class ucSummaryDetail : UserControl
    {
        public ucSummaryDetail()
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
            DependencyProperty.Register("HOrientation", typeof(bool), typeof(ucSummaryDetail), new PropertyMetadata(false, new PropertyChangedCallback(OrientationChanged)));


        /// <summary>
        /// Runs only when the value changes, so while HOrientation stays at its default false, the
        /// orientation given in XAML is kept.
        /// </summary>
        private static void OrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as ucSummaryDetail;
            if ((bool)e.NewValue)
            {
                parent.MainStackPanel.Orientation = Orientation.Horizontal;
            }
            else
            {
                parent.MainStackPanel.Orientation = Orientation.Vertical;
            }

        }
        #endregion
    }
}
