/*
 * A product-entry row for transaction screens whose boolean properties show or collapse its
 * panels; packaging and batch price are also gated by global settings. DiscountVisible is a
 * dependency property, so it can bind two-way, and its callback toggles the discount panel.
 * SizeChanged switches between narrow and wide column layouts. Holding Ctrl temporarily makes
 * secondary fields tab stops. Loaded finds template parts and moves the item and amount panels
 * based on visibility at that moment, so visibility set after loading does not move them.
 */
using ExtendedComboBox;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucTrnProdEntry.xaml
    /// </summary>
    public partial class ucTrnProdEntry : UserControl
    {
        /// <summary>
        /// Both are template parts found in UserControl_Loaded; they stay null before loading or
        /// when the template lacks the part, hence the null checks in the key handlers.
        /// </summary>
        private CheckBox chkExpiry;
        private TextBox txtUnit;
        /// <summary>
        /// previousDiscount holds the last percent discount accepted by tbdiscount_TextChanged,
        /// used to undo an entry above 100.
        /// </summary>
        private string previousDiscount, previousFlatDiscount;
        /// <summary>
        /// Defaults to false and binds two-way by default; changes run OnDiscountVisibleChanged to
        /// show or collapse dpDiscount.
        /// </summary>
        public static readonly DependencyProperty DiscountVisibleProperty =
        DependencyProperty.Register("DiscountVisible", typeof(bool),
         typeof(ucTrnProdEntry), new FrameworkPropertyMetadata(false,
                   FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                  new PropertyChangedCallback(OnDiscountVisibleChanged)));
        public ucTrnProdEntry()
        {
            InitializeComponent();
            this.SizeChanged += new SizeChangedEventHandler(UcTrnProdEntry_SizeChanged);
        }

        private void UcTrnProdEntry_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Below 936 pixels the batch panel spans three columns and the gap column becomes a
            // fixed 20. cd4 narrows only when both packaging and batch price are hidden; otherwise
            // it keeps its previous width.
            if (e.NewSize.Width < 936)
            {
                Grid.SetColumnSpan(dpBatch, 3);
                cdGap.Width = new GridLength(20);
                if (!PackagingVisible && !BatchPriceVisible)
                {
                    cd4.Width = new GridLength(0.1, GridUnitType.Star);
                    cd4.MinWidth = 50;
                }
            }
            else
            {
                // Wide layout restores the single-column batch panel, a 0.5-star cd4 of at least
                // 160 and a star-sized gap.
                Grid.SetColumnSpan(dpBatch, 1);
                cd4.Width = new GridLength(0.5, GridUnitType.Star);
                cd4.MinWidth = 160;
                cdGap.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private void tbdiscount_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only percent mode is range-checked; amount mode accepts any text.
            if (rbPercent.IsChecked == true)
            {
                try {
                    string cDisc = tbdiscount.Text;
                    // Example: with "10" accepted, typing "105" puts back "10", and that
                    // assignment raises this handler again, which accepts "10". Text that is not
                    // an integer, such as an empty box or "12.5", throws on Parse and is caught,
                    // so it stays as typed and previousDiscount is unchanged.
                    if (Int32.Parse(cDisc) > 100)
                    {
                        tbdiscount.Text = previousDiscount;
                    }
                    else
                    {
                        previousDiscount = cDisc;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// These visibility properties map true to Visible and false to Collapsed, so hidden panels
        /// take no layout space.
        /// </summary>
        public bool PRateVisible {
            get => dpPRate.Visibility == Visibility.Visible;set=> dpPRate.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        public bool PackagingVisible
        {
            // Showing packaging also needs EnablePackagingDetail equal to 1, so setting true can
            // read back false.
            get => Packaging.Visibility == Visibility.Visible; set => Packaging.Visibility = value && GlobalSetting.EnablePackagingDetail == 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public bool SRateVisible { get => dpSRate.Visibility == Visibility.Visible; set => dpSRate.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        public bool RateVisible { get => dpRate.Visibility == Visibility.Visible; set => dpRate.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        public bool SRateLabelVisible { get => dpSRateLabel.Visibility == Visibility.Visible; set => dpSRateLabel.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        public bool DiscountVisible
        {
            get => (bool)GetValue(DiscountVisibleProperty); set => SetValue(DiscountVisibleProperty, value);
        }
        public bool RemarksVisible
        {
            get=> dpRemarks.Visibility == Visibility.Visible; set => dpRemarks.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public bool WarehouseVisible
        {
            get => dpWarehouse.Visibility == Visibility.Visible; set => dpWarehouse.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool AmountVisible
        {
            get => dpAmount.Visibility == Visibility.Visible; set => dpAmount.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool ExpiryVisible
        {
            get => dpExpiry.Visibility == Visibility.Visible; set => dpExpiry.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool SupplierVisible
        {
            get => dpSupplier.Visibility == Visibility.Visible; set => dpSupplier.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool AddButtonVisible
        {
            get => btnAdd.Visibility == Visibility.Visible; set => btnAdd.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public int SRateLabelColumn
        {
            // Write-only; moves the selling-rate label to the given grid column.
            set => Grid.SetColumn(dpSRateLabel, value);
        }

        /// <summary>
        /// Batch price shows only when SellingPriceInPurchase is above 0; the getter reports the
        /// actual visibility.
        /// </summary>
        public bool BatchPriceVisible { get => dpBatchPrice.Visibility == Visibility.Visible; set => dpBatchPrice.Visibility = value && GlobalSetting.SellingPriceInPurchase > 0  ? Visibility.Visible : Visibility.Collapsed; }

        private static void OnDiscountVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (ucTrnProdEntry)d;
            // Runs for every change of DiscountVisible, including bound updates.
            ctrl.dpDiscount.Visibility = (bool)e.NewValue == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Swallows every key except Return and Tab, so the attached text box cannot be typed
            // into but still lets focus move on.
            if (!(new Key[] { Key.Return, Key.Tab}.Any(x => x == e.Key)))
                e.Handled = true;
        }

        void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Ctrl is held, unit, discount mode, discount, remarks and expiry become tab
            // stops; they are skipped otherwise.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                cmbUnit.IsTabStop = true;
                rbPercent.IsTabStop = true;
                rbAmount.IsTabStop = true;
                txtRemarks.IsTabStop = true;
                tbdiscount.IsTabStop = true;
                if (chkExpiry != null) chkExpiry.IsTabStop = true;
                if (txtUnit != null) txtUnit.IsTabStop = true;
            }
        }

        void UserControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Resets on releasing either Ctrl key, or on releasing any key while left Ctrl is not
            // down.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl || !Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                cmbUnit.IsTabStop = false;
                rbPercent.IsTabStop = false;
                rbAmount.IsTabStop = false;
                txtRemarks.IsTabStop = false;
                tbdiscount.IsTabStop = false;
                if (chkExpiry != null) chkExpiry.IsTabStop = false;
                if (txtUnit != null) txtUnit.IsTabStop = false;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Template?. yields null when no template is applied, and the cast lets null through.
            chkExpiry = (CheckBox)dtExpiry.Template?.FindName("checkBox", dtExpiry);
            txtUnit = cmbUnit.Template?.FindName("PART_EditableTextBox", cmbUnit) as TextBox;
            if (txtUnit != null)
                txtUnit.IsTabStop = false;

            // A hidden warehouse panel frees its columns, so the item panel moves to column 0 and
            // spans three columns.
            if (!WarehouseVisible)
            {
                Grid.SetColumn(dpItem, 0);
                Grid.SetColumnSpan(dpItem, 3);
            }
            // With discount hidden, the amount panel takes column 0.
            if (!DiscountVisible)
            {
                Grid.SetColumn(dpAmount, 0);
            }
        }

        /// <summary>
        /// Leaving the purchase-rate box asks the view model to recompute from the new rate;
        /// DataContext must be a ucEntryPartViewModel or the cast throws.
        /// </summary>
        private void txtPRate_LostFocus(object sender, RoutedEventArgs e)
        {
            ((ucEntryPartViewModel)DataContext).ExecutePRateChanged();
        }
    }
}
