/*
 * Code-behind for a report-option control that shows or collapses its allParty element. The
 * AllPartyVisibility setter applies the change at once, and the Loaded handler applies the stored
 * value again when the control enters the tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucReportOption.xaml
    /// </summary>
    public partial class ucReportOption : UserControl
    {
        public ucReportOption()
        {
            InitializeComponent();

            this.Loaded += ucReportOption_Loaded;
        }

        /// <summary>
        /// Defaults to true, so allParty is visible unless the property is set false.
        /// </summary>
        private bool _AllPartyVisibility = true;
        public Boolean AllPartyVisibility
        {
            get
            {
                return _AllPartyVisibility;
            }

            set
            {
                if (value == true)
                {
                    allParty.Visibility = Visibility.Visible;
                }
                else
                {
                    allParty.Visibility = Visibility.Collapsed;
                }

                _AllPartyVisibility = value;
            }
        }

        /// <summary>
        /// Applies the stored flag again on each load, which also covers a value that was set
        /// before the control was loaded.
        /// </summary>
        private void ucReportOption_Loaded(object sender, RoutedEventArgs e)
        {
            if (_AllPartyVisibility == true)
            {
                allParty.Visibility = Visibility.Visible;
            }
            else
            {
                allParty.Visibility = Visibility.Collapsed;
            }
        }
    }
}
