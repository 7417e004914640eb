/*
 * Holds the entry screen's focus targets and small predicates that compare a transaction line or
 * voucher type with the view model's current product, line, barcode, unit and voucher; they only
 * read that shared state.
 */
using ImsPosLibrary;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ScreenFactory;

namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        #region FocusElements

        public enum FocusElements
        {
            VoucherNo = 1,
            ChalanNo = 2,
            EntryDate = 3,
            TrnDate = 4,
            PartyAc = 5,
            TranAc = 6,
            RefNo = 7,
            CostCenter = 8,
            Remarks = 9,
            /// <summary>
            /// Values continue from Remarks, so ItemCode is 10 and FromDivision 19, matching
            /// ToDivision's explicit 20; ChequeDate skips 21.
            /// </summary>
            ItemCode,
            Batch,
            Unit,
            Rate,
            Quantity,
            Discount,
            Warehouse,
            ExpiryDate,
            ItemRemarks,
            FromDivision,
            ToDivision = 20,
            ChequeDate = 22,
        }
        #endregion

        private bool CheckItemInBarcode(TrnProd item)
        {
            // All four must match, so the same product under another unit, barcode or batch counts
            // as a separate line.
            return item.MCODE == productObj.MCODE && item.ALTUNIT == TrnProdObj.ALTUNIT && item.BC == BARCODE && item.BATCH == TrnProdObj.BATCH;
        }

        private bool CheckItemWithoutBarcode(TrnProd item)
        {
            // Matches on product code alone.
            return item.MCODE == productObj.MCODE;
        }

        private bool CheckItemWithOldUnit(TrnProd i)
        {
            return i.UNIT == SelectedAltUnit.ALTUNIT;
        }

        /// <summary>
        /// Check whether the voucher type is the current voucher's type
        /// </summary>
        /// <param name="x">voucher type to compare</param>
        /// <returns></returns>
        private bool CheckVoucherType(VoucherTypeEnum x)
        {
            return x == TrnMainBaseModelObj.VoucherType;
        }

        /// <summary>
        /// Performs the same comparison as CheckVoucherType.
        /// </summary>
        private bool CheckVoucherType1(VoucherTypeEnum x)
        {
            return x == TrnMainBaseModelObj.VoucherType;
        }
    }
}
