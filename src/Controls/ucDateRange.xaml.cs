/*
 * Three plain bool flags control the Options panel's visibility and whether Date1 is enabled. Each
 * setter stores its flag and applies it at once, and the Loaded handler applies all three again in
 * a fixed order. IsDate1Enable and IsOptionEnable both write Date1.IsEnabled, so the result
 * depends on which runs last.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucDateRange.xaml
    /// </summary>
    public partial class ucDateRange : UserControl
    {
        bool _OptionVisibility;
        public bool OptionVisibility
        {
            get
            {
                return _OptionVisibility;
            }
            set
            {
                this._OptionVisibility = value;
                if (_OptionVisibility)
                {
                    this.Options.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Options.Visibility = Visibility.Collapsed;
                }
            }
        }
        bool _IsDate1Enable;
        /// <summary>
        /// This shares Date1.IsEnabled with IsOptionEnable. Between setters, the most recent
        /// assignment wins until Loaded reapplies both.
        /// </summary>
        public bool IsDate1Enable
        {
            get
            {
                return _IsDate1Enable;
            }
            set
            {
                this._IsDate1Enable = value;
                if (_IsDate1Enable)
                {
                    this.Date1.IsEnabled = true;
                }
                else
                {
                    this.Date1.IsEnabled = false;
                }
            }
        }
        bool _IsOptionEnable;
        /// <summary>
        /// The setter changes only Date1.IsEnabled. The flag's effect on Options appears only in
        /// the Loaded handler.
        /// </summary>
        public bool IsOptionEnable
        {
            get
            {
                return _IsOptionEnable;
            }
            set
            {
                if (value)
                {
                    this.Date1.IsEnabled = true;
                }
                else
                {
                    this.Date1.IsEnabled = false;
                }
                this._IsOptionEnable = value;
            }
        }
        public ucDateRange()
        {
            InitializeComponent();
            this.Loaded += ucDateRange_Loaded;
        }

        /// <summary>
        /// For example, take OptionVisibility true, IsDate1Enable false and IsOptionEnable false.
        /// On load, Options first becomes Visible, then Date1 is disabled, then the last step
        /// collapses Options.
        /// </summary>
        void ucDateRange_Loaded(object sender, RoutedEventArgs e)
        {
            if (_OptionVisibility)
            {
                this.Options.Visibility = Visibility.Visible;
            }
            else
            {
                this.Options.Visibility = Visibility.Collapsed;
            }

            if (_IsDate1Enable)
            {
                this.Date1.IsEnabled = true;
            }
            else
            {
                this.Date1.IsEnabled = false;
            }

            // This step runs last. A true value re-enables a Date1 that the step above disabled. A
            // false value collapses Options even when OptionVisibility is true.
            if (this._IsOptionEnable)
            {
                this.Date1.IsEnabled = true;
            }
            else
            {
                this.Options.Visibility = Visibility.Collapsed;
            }
        }

    }
}
