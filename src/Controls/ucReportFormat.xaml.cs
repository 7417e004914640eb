/*
 * Code-behind for a report-format picker whose stack panel can be laid out horizontally or
 * vertically through HOrientation. A private flag, TreeStructureSelectionComboBoxVisibility, shows
 * or collapses the cb and tb elements, and cb is set again from that flag on each Loaded. A
 * radio-button handler writes the chosen format into the DataContext by reflection, as a Byte 1 or
 * 0 in a TREEFORMAT property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucReportFormat.xaml
    /// </summary>
    public partial class ucReportFormat : UserControl
    {
        /// <summary>
        /// Starts false, so cb is collapsed on load unless the property is set true first.
        /// </summary>
        private bool _ComboBoxVisibility = false;

        public ucReportFormat()
        {
            InitializeComponent();
            this.Loaded += ucReportFormat_Loaded;
           
        }

        #region HOrientation
        public bool HOrientation
        {
            get { return (bool)GetValue(HOrientationProperty); }
            set { SetValue(HOrientationProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HOrientation.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HOrientationProperty =
            DependencyProperty.Register("HOrientation", typeof(bool), typeof(ucReportFormat), new PropertyMetadata(false, new PropertyChangedCallback(HOrientationChange)));


        /// <summary>
        /// WPF calls this only when the value actually changes, so while HOrientation stays at its
        /// default false, StackStructure keeps the orientation given in XAML.
        /// </summary>
        private static void HOrientationChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as ucReportFormat;
            if (parent != null)
            {
                if ((bool)e.NewValue)
                {
                    parent.StackStructure.Orientation = Orientation.Horizontal;
                }
                else
                {
                    parent.StackStructure.Orientation = Orientation.Vertical;
                }
            }
        }
        #endregion

        /// <summary>
        /// Applies the flag to cb alone; tb keeps whatever the setter or XAML last gave it.
        /// </summary>
        private void ucReportFormat_Loaded(object sender, RoutedEventArgs e)
        {
            if (_ComboBoxVisibility)
            {
                cb.Visibility = Visibility.Visible;
            }
            else
            {
                cb.Visibility = Visibility.Collapsed;
            }
        }

        public bool TreeStructureSelectionComboBoxVisibility
        {
            get { return _ComboBoxVisibility; }

            set
            {
                if (value == true)
                {
                    cb.Visibility=tb.Visibility= Visibility.Visible;
                       
                }
                else
                {
                    cb.Visibility = tb.Visibility = Visibility.Collapsed;
                }

                _ComboBoxVisibility = value;
            }
        }

        /// <summary>
        /// The DataContext is read by reflection, so any view model with a settable TREEFORMAT
        /// property that accepts a Byte works; if it has no such property, nothing is written.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton gg = (sender as RadioButton);

            string NameSelected = gg?.Name;

            var prop = DataContext.GetType().GetProperty("TREEFORMAT");
            if (prop == default(PropertyInfo))
                return;

            // Only a button named "NonTree" gives 1; any other name, or a sender that is not a
            // RadioButton, gives 0.
            if ((string.IsNullOrEmpty(NameSelected) == false) && (NameSelected == "NonTree"))
            {
                prop.SetValue(DataContext, (Byte)1);
            }
            else
            {
                prop.SetValue(DataContext, (Byte)0);
            }
        }


    }
}
