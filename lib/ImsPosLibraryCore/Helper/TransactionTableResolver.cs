using Dapper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// Which tables a voucher type is stored in: its header ("main") table and its line ("prod")
    /// table, chosen by the type's voucher prefix.
    /// </summary>
    public static class TransactionTableResolver
    {
        /// <summary>
        /// Header and line tables by voucher prefix; any other prefix (the sales among them) lives in
        /// TRNMAIN/TRNPROD. RMD_TRNMAIN/RMD_TRNPROD are the database's views over all of them (README).
        /// </summary>
        private static readonly Dictionary<string, (string Main, string Prod)> Tables = new Dictionary<string, (string, string)>
        {
            { "PI", ("PURMAIN", "PURPROD") }, { "CP", ("PURMAIN", "PURPROD") }, { "PR", ("PURMAIN", "PURPROD") }, { "DN", ("PURMAIN", "PURPROD") },
            { "GR", ("GRNMAIN", "GRNPROD") },
            { "PO", ("RMD_ORDERMAIN", "RMD_ORDERPROD") }, { "SO", ("RMD_ORDERMAIN", "RMD_ORDERPROD") },
            { "TO", ("TRNMAIN_BRANCH_OUT", "TRNPROD_BRANCH_OUT") },
            { "OP", ("OPMAIN", "OPPROD") },
            { "RP", ("RECEIPEMAIN", "RECEIPEPROD") },
            { "IS", ("INVMAIN", "INVPROD") }, { "SS", ("INVMAIN", "INVPROD") }, { "SA", ("INVMAIN", "INVPROD") },
            { "BI", ("INVMAIN", "INVPROD") }, { "DL", ("INVMAIN", "INVPROD") }, { "DR", ("INVMAIN", "INVPROD") },
            { "SC", ("INVMAIN", "INVPROD") }, { "MI", ("INVMAIN", "INVPROD") }, { "MR", ("INVMAIN", "INVPROD") },
            { "JV", ("ACCMAIN", "ACCTRAN") }, { "CV", ("ACCMAIN", "ACCTRAN") }, { "CR", ("ACCMAIN", "ACCTRAN") },
            { "BP", ("ACCMAIN", "ACCTRAN") }, { "BR", ("ACCMAIN", "ACCTRAN") }, { "PV", ("ACCMAIN", "ACCTRAN") },
            { "RV", ("ACCMAIN", "ACCTRAN") }, { "IV", ("ACCMAIN", "ACCTRAN") }, { "EV", ("ACCMAIN", "ACCTRAN") }
        };

        /// <summary>The voucher type that reverses a voucher, by prefix; any other type is reversed by one of its own kind.</summary>
        private static readonly Dictionary<string, VoucherTypeEnum> Reversals = new Dictionary<string, VoucherTypeEnum>
        {
            { "TI", VoucherTypeEnum.SalesReturn }, { "SI", VoucherTypeEnum.SalesReturn }, { "SE", VoucherTypeEnum.SalesReturn },
            { "SR", VoucherTypeEnum.Sales }, { "CN", VoucherTypeEnum.Sales },
            { "PI", VoucherTypeEnum.PurchaseReturn }, { "CP", VoucherTypeEnum.PurchaseReturn },
            { "PR", VoucherTypeEnum.PurchaseInvoiceVoucher }, { "DN", VoucherTypeEnum.PurchaseInvoiceVoucher },
            { "DL", VoucherTypeEnum.DeliveryReturn }, { "DR", VoucherTypeEnum.Delivery },
            { "TO", VoucherTypeEnum.BranchTransferIn }, { "BI", VoucherTypeEnum.BranchTransferOut }
        };

        /// <summary>
        /// The voucher type that reverses a voucher of the given type. Where the voucher has already
        /// been reversed (a voucher of that type refers to it through REFBILL), its ReverseStatus
        /// becomes that reversing voucher and its remarks, so the caller sees the voucher numbers
        /// differ and does not reverse it twice.
        /// </summary>
        public static VoucherTypeEnum GetReverseVoucherType(TrnMainBaseModel trnMain, VoucherTypeEnum voucherType)
        {
            var reverse = Reversals.TryGetValue(GlobalClass.GetVoucherDefaultPrefix(voucherType) ?? "", out var r) ? r : voucherType;
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var done = conn.QueryFirstOrDefault<VoucherStatus>("SELECT TOP 1 VCHRNO, REMARKS Remarks FROM " + GetPrimaryMain(reverse) +
                    " WHERE REFBILL = @VCHRNO AND VoucherType = @Prefix AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID",
                    new { trnMain.VCHRNO, Prefix = GlobalClass.GetVoucherDefaultPrefix(reverse), trnMain.DIVISION, trnMain.PhiscalID });
                if (done != null)
                    trnMain.ReverseStatus = done;
            }
            return reverse;
        }

        private static (string Main, string Prod) TablesOf(VoucherTypeEnum voucherType)
        {
            return Tables.TryGetValue(GlobalClass.GetVoucherDefaultPrefix(voucherType) ?? "", out var t) ? t : ("TRNMAIN", "TRNPROD");
        }

        public static string GetPrimaryMain(VoucherTypeEnum voucherType)
        {
            return TablesOf(voucherType).Main;
        }

        public static string GetPrimaryProd(VoucherTypeEnum voucherType)
        {
            return TablesOf(voucherType).Prod;
        }
    }
}
