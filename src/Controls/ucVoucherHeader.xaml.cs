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
