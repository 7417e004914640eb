using Dapper;
using ImsPosLibraryCore.Helper;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Checks made before a voucher is saved, beside TrnmainSaveAndLoad.</summary>
    public static class TrnmainSaveAndLoadExtension
    {
        /// <summary>
        /// True when no branch transfer in of this division refers to the transfer out voucher
        /// (REFBILL) yet, so its items may still be taken in. The voucher being edited (vchrno)
        /// does not count itself.
        /// </summary>
        public static bool ValidateVoucherForBranchTransferIn(string refBill, string vchrno = null)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.ExecuteScalar<int>("SELECT COUNT(*) FROM " + TransactionTableResolver.GetPrimaryMain(VoucherTypeEnum.BranchTransferIn) +
                    " WHERE REFBILL = @refBill AND VoucherType = @prefix AND DIVISION = @DIVISION AND VCHRNO <> ISNULL(@vchrno, '')",
                    new { refBill, prefix = GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.BranchTransferIn), GlobalClass.DIVISION, vchrno }) == 0;
        }
    }
}
