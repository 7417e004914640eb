using ImsPosLibraryCore.Helper;
using System.Windows;
using System.Windows.Controls;

namespace POS.Controls
{
    /// <summary>
    /// Interaction logic for ucVoucherHeader.xaml
    /// </summary>
    public partial class ucVoucherHeader : UserControl
    {
        public ucVoucherHeader()
        {
            InitializeComponent();
        }

        public bool GatePassVisible
        {
            get => btnGatePass.Visibility == Visibility.Visible;
            // Gate pass button follows the packaging setting: it shows only when
            // EnablePackagingDetail is 1.
            set => btnGatePass.Visibility = value && GlobalSetting.EnablePackagingDetail == 1 ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool RefListBrowseVisible
        {
            get => refe.Visibility == Visibility.Visible; set => refe.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool OrderNoVisible
        {
            get => spOrderNo.Visibility == Visibility.Visible; set => spOrderNo.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool CostCenterVisible
        {
            get => cCenter.Visibility == Visibility.Visible; set => cCenter.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Parking the voucher being entered and recalling a parked one (HoldCommand).</summary>
        public bool HoldVisible
        {
            get => btnHold.Visibility == Visibility.Visible; set => btnHold.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool PostVisible
        {
            get => btnPost.Visibility == Visibility.Visible; set => btnPost.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        public bool ReverseVisible
        {
            get => btnReverse.Visibility == Visibility.Visible; set => btnReverse.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>The import format, Import (ImportCommand) and its template (DownloadCommand).</summary>
        public bool ImportVisible
        {
            get => spImport.Visibility == Visibility.Visible; set => spImport.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>The sale's mode, cash or credit account, cash party, sales account and salesman.</summary>
        public bool SalesPartyVisible
        {
            get => wpSalesParty.Visibility == Visibility.Visible; set => ShowPanel(wpSalesParty, value);
        }
        /// <summary>The purchase's mode, account, party (paid in cash or by bank) and purchase account.</summary>
        public bool PurchasePartyVisible
        {
            get => wpPurchaseParty.Visibility == Visibility.Visible; set => ShowPanel(wpPurchaseParty, value);
        }
        /// <summary>The party of a delivery (SelectedParty).</summary>
        public bool PartyVisible
        {
            get => spParty.Visibility == Visibility.Visible; set => ShowPanel(spParty, value);
        }
        /// <summary>The sales order's customer (TRNAC).</summary>
        public bool CustomerVisible
        {
            get => spCustomer.Visibility == Visibility.Visible; set => ShowPanel(spCustomer, value);
        }
        /// <summary>The purchase order's supplier, its item listing and the popups that fill it from the supplier's items or requisitions.</summary>
        public bool SupplierVisible
        {
            get => wpSupplier.Visibility == Visibility.Visible; set => ShowPanel(wpSupplier, value);
        }
        /// <summary>Shows a party panel bound to the voucher (the DataContext it inherits), or hides it unbound.</summary>
        private static void ShowPanel(FrameworkElement panel, bool value)
        {
            panel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            if (value)
                panel.ClearValue(DataContextProperty);
            else
                panel.DataContext = null;
        }

        /// <summary>
        /// Write-only; true relabels the entry fields for orders and shows the reference number.
        /// False changes nothing, so labels are not restored once set.
        /// </summary>
        public bool OrderTransaction
        {
            set
            {
                if (value)
                {
                    ucEPart.voucherText = "Order No:";
                    ucEPart.entryDateText = "Order Date:";
                    ucEPart.trnDateText = "ExpiryDate:";
                    ucEPart.HideReferenceNo = false;
                }
            }
        }
    }
}
