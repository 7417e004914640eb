/*
 * Code-behind for a report-grouping selector made of radio buttons such as item, group, category,
 * date, supplier, item type, customer and parent. Each *Visibility property keeps a private flag
 * and shows or collapses its radio button as soon as it is set. The Loaded handler applies four of
 * those flags again. Checking a radio button turns its name into a short code and writes it into
 * the DataContext's WISE property by reflection, when that property exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucReportTypeItemCatagoryGroup.xaml
    /// </summary>
    public partial class ucReportTypeItemCatagoryGroup : UserControl
    {
        public ucReportTypeItemCatagoryGroup()
        {
            InitializeComponent();
            this.Loaded += ucReportTypeItemCatagoryGroup_Loaded;
        }

        #region HOrientation
        public bool HOrientation
        {
            get { return (bool)GetValue(HOrientationProperty); }
            set { SetValue(HOrientationProperty, value); }
        }


        // Using a DependencyProperty as the backing store for HOrientation.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HOrientationProperty =
            DependencyProperty.Register("HOrientation", typeof(bool), typeof(ucReportTypeItemCatagoryGroup), new PropertyMetadata(false, new PropertyChangedCallback(HOrientationChange)));


        /// <summary>
        /// Runs only when the value changes, so stackPanelGroup keeps its XAML orientation until
        /// HOrientation becomes true.
        /// </summary>
        private static void HOrientationChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var parent = d as ucReportTypeItemCatagoryGroup;
            if (parent != null)
            {
                if ((bool)e.NewValue)
                {
                    parent.stackPanelGroup.Orientation = Orientation.Horizontal;
                }
                else
                {
                    parent.stackPanelGroup.Orientation = Orientation.Vertical;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// This flag and the other *WiseVisibility flags below start false, except the category
        /// flag, which starts true.
        /// </summary>
        private bool _DateWiseVisibility = false;
        public Boolean DateWiseVisibility
        {
            get
            {
                return _DateWiseVisibility;
            }

            set
            {
                if (value == true)
                {
                    rbDateWise.Visibility = Visibility.Visible;
                }
                else
                {
                    rbDateWise.Visibility = Visibility.Collapsed;
                }

                _DateWiseVisibility = value;
            }
        }

        private bool _SupplierWiseVisibility = false;
        public Boolean SupplierWiseVisibility
        {
            get
            {
                return _SupplierWiseVisibility;
            }

            set
            {
                if (value == true)
                {
                    rbSupplierWise.Visibility = Visibility.Visible;
                }
                else
                {
                    rbSupplierWise.Visibility = Visibility.Collapsed;
                }

                _SupplierWiseVisibility = value;
            }
        }


        /// <summary>
        /// The Loaded handler does not apply this flag, so rbCategoryWise stays as the XAML or this
        /// setter last left it.
        /// </summary>
        private bool _CategoryWiseVisibility = true;
        public Boolean CategoryWiseVisibility
        {
            get
            {
                return _CategoryWiseVisibility;
            }

            set
            {
                if (value == true)
                {
                    rbCategoryWise.Visibility = Visibility.Visible;
                }
                else
                {
                    rbCategoryWise.Visibility = Visibility.Collapsed;
                }

                _CategoryWiseVisibility = value;
            }
        }

        private bool _ItemTypeWiseVisibility = false;
        public Boolean ItemTypeWiseVisibility
        {
            get
            {
                return _ItemTypeWiseVisibility;
            }

            set
            {
                if (value == true)
                {
                    rbItemType.Visibility = Visibility.Visible;
                }
                else
                {
                    rbItemType.Visibility = Visibility.Collapsed;
                }

                _ItemTypeWiseVisibility = value;
            }
        }

        private bool _CustomerWiseVisibility = false;
        public Boolean CustomerWiseVisibility
        {
            get
            {
                return _CustomerWiseVisibility;
            }

            set
            {
                if (value == true)
                {
                    rbCustomerWise.Visibility = Visibility.Visible;
                }
                else
                {
                    rbCustomerWise.Visibility = Visibility.Collapsed;
                }

                _CustomerWiseVisibility = value;
            }
        }

        /// <summary>
        /// Like the category flag, this one is applied only by its setter and not by the Loaded
        /// handler.
        /// </summary>
        private bool _ParentWiseVisibility = false;
        public Boolean ParentWiseVisibility
        {
            get
            {
                return _ParentWiseVisibility;
            }

            set
            {
                rbParentWise.Visibility =
                         (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                _ParentWiseVisibility = value;

            }
        }

        /// <summary>
        /// Applies the date, supplier, item-type and customer flags again on each load; the
        /// category and parent buttons are left as they are.
        /// </summary>
        private void ucReportTypeItemCatagoryGroup_Loaded(object sender, RoutedEventArgs e)
        {
            if (_DateWiseVisibility == true)
            {
                rbDateWise.Visibility = Visibility.Visible;

            }
            else
            {
                rbDateWise.Visibility = Visibility.Collapsed;
            }

            if (_SupplierWiseVisibility == true)
            {
                rbSupplierWise.Visibility = Visibility.Visible;

            }
            else
            {
                rbSupplierWise.Visibility = Visibility.Collapsed;
            }

            if (_ItemTypeWiseVisibility == true)
            {
                rbItemType.Visibility = Visibility.Visible;

            }
            else
            {
                rbItemType.Visibility = Visibility.Collapsed;
            }

            if (_CustomerWiseVisibility == true)
            {
                rbCustomerWise.Visibility = Visibility.Visible;
            }
            else 
            {
                rbCustomerWise.Visibility = Visibility.Collapsed; 
            }
        }

        /// <summary>
        /// Maps the checked button to a report code, for example rbGroupWise gives "MGROUP" and
        /// rbItemType gives "PTYPE".
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var property = "";
            var rb = sender as RadioButton;
            if (rb != null)
            {
                // A name not listed here, such as rbCustomerWise or rbParentWise, leaves the code
                // as an empty string, and that empty string is still written to WISE.
                switch (rb.Name)
                {
                    case "rbItemWise": property = "ITEM"; break;
                    case "rbGroupWise": property = "MGROUP"; break;
                    case "rbCategoryWise": property = "MCAT"; break;
                    case "rbDateWise": property = "DATEWISE"; break; 
                    case "rbSupplierWise": property = "SUPPLIERWISE"; break;
                    case "rbItemType": property = "PTYPE"; break; 
                    default: break;
                }
            }

            // WISE must accept a string; a view model without that property is left unchanged.
            if (DataContext.GetType().GetProperty("WISE") != default(PropertyInfo))
            {
                DataContext.GetType().GetProperty("WISE").SetValue(this.DataContext,property );
            }
        }
    }
}
