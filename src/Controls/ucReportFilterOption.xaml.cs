/*
 * Lets a report screen show or hide each of ten filter elements through plain boolean properties.
 * Each property keeps its value in a backing field and, when set, also switches the matching named
 * element between Visible and Collapsed straight away. The Loaded handler then copies all ten
 * fields onto the elements again, so the defaults below take effect even for properties that are
 * never set. These are CLR properties rather than dependency properties, so markup can assign them
 * literal values but cannot bind them.
 */
using System.Windows;
using System.Windows.Controls;
using ImsPosLibrary;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucReportFilterOption.xaml
    /// </summary>
    public partial class ucReportFilterOption : UserControl
    {
        /// <summary>
        /// These filters are shown unless a host turns them off; Loaded applies these defaults to
        /// the elements.
        /// </summary>
        bool _ItemGroupVisibility = true;
        bool _ItemCategoryVisibility = true;
        bool _ItemTypeVisibility = true;

        /// <summary>
        /// Hidden by default: even if the markup shows ItemTypeStock or ItemTaxGroup, Loaded
        /// collapses them unless the host has set these to true first.
        /// </summary>
        bool _ItemTypeStockOnlyVisibility = false;
        bool _ItemTaxVisibility = false;

        /// <summary>
        /// The supplier filter is shown by default.
        /// </summary>
        bool _supplierVisibility = true;

        /// <summary>
        /// All four start hidden. A host that needs, for example, the cashier filter sets
        /// CashierVisibility to true, which shows Cashier at once and again on Loaded.
        /// </summary>
        bool _CounterVisibility = false;
        bool _CustomerNameVisibility = false;
        bool _ShiftNoVisibility = false;
        bool _CashierVisibility = false;

        #region Properties
        /// <summary>
        /// Getters return the backing field, not the element's actual Visibility. A change made
        /// directly to the element is not seen here and is overwritten the next time Loaded runs.
        /// </summary>
        public bool ItemGroupVisibility
        {
            get { return _ItemGroupVisibility; }
            set
            {
                // The field is stored before the element is updated, while the other setters do
                // the reverse. The result is the same because nothing else reacts in between.
                _ItemGroupVisibility = value;
                if (_ItemGroupVisibility)
                    ItemGroup.Visibility = Visibility.Visible;
                else
                    ItemGroup.Visibility = Visibility.Collapsed;
            }
        }
        public bool ItemCategoryVisibility
        {
            get { return _ItemCategoryVisibility; }
            set
            {
                _ItemCategoryVisibility = value;
                if (_ItemCategoryVisibility)
                    ItemCategory.Visibility = Visibility.Visible;
                else
                    ItemCategory.Visibility = Visibility.Collapsed;
            }
        }

        public bool ItemTypeVisibility
        {
            get { return _ItemTypeVisibility; }
            set
            {
                if (value)
                {
                    ItemType.Visibility = Visibility.Visible;
                }
                else
                {
                    ItemType.Visibility = Visibility.Collapsed;
                }
                _ItemTypeVisibility = value;
            }
        }

        public bool ItemTypeStockOnlyVisibility
        {
            get { return _ItemTypeStockOnlyVisibility; }
            set
            {
                // True gives Visible and false gives Collapsed rather than Hidden, so a hidden
                // filter takes no layout space.
                ItemTypeStock.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                _ItemTypeStockOnlyVisibility = value;
            }
        }

        public bool ItemTaxVisibility
        {
            get { return _ItemTaxVisibility; }
            set
            {
                if (value)
                {
                    ItemTaxGroup.Visibility = Visibility.Visible;
                }
                else
                {
                    ItemTaxGroup.Visibility = Visibility.Collapsed;
                }
                _ItemTaxVisibility = value;
            }
        }

        public bool supplierVisibility
        {
            get { return _supplierVisibility; }
            set
            {
                if (value)
                {
                    supplier.Visibility = Visibility.Visible;
                }
                else
                {
                    supplier.Visibility = Visibility.Collapsed;
                }
                _supplierVisibility = value;
            }
        }

        public bool CounterVisibility
        {
            get { return _CounterVisibility; }
            set
            {
                if (value)
                {
                    Counter.Visibility = Visibility.Visible;
                }
                else
                {
                    Counter.Visibility = Visibility.Collapsed;
                }
                _CounterVisibility = value;
            }
        }
        public bool CustomerNameVisibility
        {
            get { return _CustomerNameVisibility; }
            set
            {
                if (value)
                {
                    CustomerName.Visibility = Visibility.Visible;
                }
                else
                {
                    CustomerName.Visibility = Visibility.Collapsed;
                }
                _CustomerNameVisibility = value;
            }
        }
        public bool ShiftNoVisibility
        {
            get { return _ShiftNoVisibility; }
            set
            {
                if (value)
                {
                    ShiftNo.Visibility = Visibility.Visible;
                }
                else
                {
                    ShiftNo.Visibility = Visibility.Collapsed;
                }
                _ShiftNoVisibility = value;
            }
        }
        public bool CashierVisibility
        {
            get { return _CashierVisibility; }
            set
            {
                if (value)
                {
                    Cashier.Visibility = Visibility.Visible;
                }
                else
                {
                    Cashier.Visibility = Visibility.Collapsed;
                }
                _CashierVisibility = value;
            }
        }
        #endregion

        /// <summary>
        /// Properties assigned from a host's markup are set after this constructor has run
        /// InitializeComponent, so the named elements already exist when the setters touch them.
        /// </summary>
        public ucReportFilterOption()
        {
            InitializeComponent();
            this.Loaded += ucReportFilterOption_Loaded;
        }

        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree. Reapplying the
        /// fields is repeatable and always gives the same visibilities.
        /// </summary>
        private void ucReportFilterOption_Loaded(object sender, RoutedEventArgs e)
        {
            ItemType.Visibility = _ItemTypeVisibility ? Visibility.Visible : Visibility.Collapsed;
            ItemTypeStock.Visibility = _ItemTypeStockOnlyVisibility ? Visibility.Visible : Visibility.Collapsed;
            supplier.Visibility = _supplierVisibility ? Visibility.Visible : Visibility.Collapsed;
            ItemTaxGroup.Visibility = _ItemTaxVisibility ? Visibility.Visible : Visibility.Collapsed;
            CustomerName.Visibility = _CustomerNameVisibility ? Visibility.Visible : Visibility.Collapsed;
            ShiftNo.Visibility = _ShiftNoVisibility ? Visibility.Visible : Visibility.Collapsed;
            Counter.Visibility = _CounterVisibility ? Visibility.Visible : Visibility.Collapsed;
            Cashier.Visibility = _CashierVisibility ? Visibility.Visible : Visibility.Collapsed;
            ItemGroup.Visibility = _ItemGroupVisibility ? Visibility.Visible : Visibility.Collapsed;
            ItemCategory.Visibility = _ItemCategoryVisibility ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
