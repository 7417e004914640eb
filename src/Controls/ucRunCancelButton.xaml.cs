/*
 * Code-behind for a run/cancel button bar whose stack panel orientation follows HOrientation. Once
 * loaded, it hooks the host window's Closing event, cancels any close and hides the window
 * instead. The cancel button calls Close, which goes through that handler, so the window is hidden
 * and not destroyed. The run button executes the LoadDataCommand of the BaseViewModel in
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucRunCancelButton.xaml
    /// </summary>
    public partial class ucRunCancelButton : UserControl
    {
        public ucRunCancelButton()
        {
            InitializeComponent();
            this.Loaded += ucRunCancelButton_Loaded;
        }

        #region HOrientation
        public bool HOrientation
        {
            get { return (bool)GetValue(HOrientationProperty); }
            set { SetValue(HOrientationProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HOrientation.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HOrientationProperty =
            DependencyProperty.Register("HOrientation", typeof(bool), typeof(ucRunCancelButton), new PropertyMetadata(false, new PropertyChangedCallback(OrientationChanged)));


        /// <summary>
        /// Fires only on an actual change, so MainStackPanel keeps its XAML orientation while the
        /// value stays false.
        /// </summary>
        private static void OrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as ucRunCancelButton;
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

        /// <summary>
        /// Window.GetWindow returns null when there is no hosting window, and in that case no
        /// handler is attached.
        /// </summary>
        private void ucRunCancelButton_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Window wind = Window.GetWindow(this);
                if (wind != null) wind.Closing += ucRunCancelButton_Closing;
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// Setting Cancel keeps the window object alive, and hiding it lets the same window be
        /// shown again later.
        /// </summary>
        private void ucRunCancelButton_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;

            Window wind = Window.GetWindow(this);

            if (wind != null) wind.Visibility = Visibility.Hidden;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// The DataContext must be an ImsPosLibrary BaseViewModel; its LoadDataCommand runs with a
        /// null parameter.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ImsPosLibrary.Helpers.BaseViewModel).LoadDataCommand.Execute(null);
        }
    }
}
