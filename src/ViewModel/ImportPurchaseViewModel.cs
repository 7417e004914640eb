/*
 * Handles an import purchase on the local purchase voucher logic, with foreign currency enabled,
 * VAT billing off, and view mode set before each save.
 */
using System.Windows;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Helper;


namespace POS.ViewModel
{
    public class ImportPurchaseViewModel : LocalPurchaseInvoiceViewModel
    {
        public ImportPurchaseViewModel(VoucherTypeEnum voucherType)
            : base(VoucherTypeEnum.LocalPurchase)
        {
            EnableForex = true;
            IsVatBill = false;
        }
        /// <summary>A new or undone import purchase stays without VAT.</summary>
        public override bool UndoMethod(object obj)
        {
            base.UndoMethod(obj);
            // This is set after the base undo, so VAT stays off whatever the undo restored.
            IsVatBill = false;
            // Reports false whatever the base undo returned.
            return false;
        }
        public override void SaveMethod(object obj)
        {
            ((ImsPosLibraryCore.Models.TTrnMain)TrnMainBaseModelObj).VMODE = (byte)VoucherMode.View;
            // Runs after VMODE is set, so the base save sees view mode.
            base.SaveMethod(obj);
        }

    }
}
