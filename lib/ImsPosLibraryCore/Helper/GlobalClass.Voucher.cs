/*
 * Maps voucher types to the number prefixes kept in the VOUCHERTYPE column and back, and builds
 * voucher numbers of the form prefix, number, "-", division, "-", fiscal year. GetNextNumber picks
 * the prefix from the series or from GetVoucherDefaultPrefix, asks TransactionTableResolver for
 * the type's main table, reads the highest number stored there and writes prefix, number, suffix
 * and VCHRNO onto the voucher through CreateVchrno. GetReprintCaption counts the tblPrintLog rows
 * of a bill to caption its reprint. Each query opens its own connection on DataConnectionString,
 * so Initialize must have set it before any of these is called.
 */
using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    public static partial class GlobalClass
    {
        /// <summary>
        /// The voucher-number prefix of each voucher type (the VOUCHERTYPE column of the voucher
        /// tables). Where several types share a prefix, the first one listed is the type that
        /// GetVoucherType gives back for it. Purchase is the goods received (delivery in) note its
        /// screen makes; the purchase invoices are the other "PI" types.
        /// </summary>
        private static readonly (VoucherTypeEnum Type, string Prefix)[] VoucherPrefixes =
        {
            (VoucherTypeEnum.SalesInvoiceVoucher, "TI"), (VoucherTypeEnum.Sales, "TI"), (VoucherTypeEnum.TaxInvoice, "TI"),
            (VoucherTypeEnum.Sales_Invoice, "TI"), (VoucherTypeEnum.SalesVatBill, "TI"), (VoucherTypeEnum.LocalSaleInvoice, "TI"),
            (VoucherTypeEnum.BillPreview, "SI"), (VoucherTypeEnum.SalesInvoice, "SI"), (VoucherTypeEnum.Billing, "SI"),
            (VoucherTypeEnum.CashSaleInvoice, "SI"),
            (VoucherTypeEnum.SalesExchange, "SE"),
            (VoucherTypeEnum.SalesReturnVoucher, "SR"), (VoucherTypeEnum.SalesReturn, "SR"),
            (VoucherTypeEnum.CreditNote, "CN"), (VoucherTypeEnum.CreditNoteItemBase, "CN"),
            (VoucherTypeEnum.DeliveryVoucher, "DL"), (VoucherTypeEnum.Delivery, "DL"), (VoucherTypeEnum.SalesDelivery, "DL"),
            (VoucherTypeEnum.SalesChallan, "DL"), (VoucherTypeEnum.OrderDelivery, "DL"), (VoucherTypeEnum.DeliveryOrder, "DL"),
            (VoucherTypeEnum.DeliveryReturn, "DR"), (VoucherTypeEnum.ChallanReturn, "DR"), (VoucherTypeEnum.SalesReturn_OutSide, "DR"),
            (VoucherTypeEnum.SalesOrder, "SO"), (VoucherTypeEnum.OrderVoucher, "SO"),
            (VoucherTypeEnum.ProformaInvoice, "PF"), (VoucherTypeEnum.PerformaInvoice, "PF"), (VoucherTypeEnum.Performa, "PF"),
            (VoucherTypeEnum.QuotationOut, "QT"), (VoucherTypeEnum.SalesQuotation, "QT"),
            (VoucherTypeEnum.QuotationIn, "QI"),
            (VoucherTypeEnum.Sponsored, "SP"),
            (VoucherTypeEnum.PurchaseInvoiceVoucher, "PI"), (VoucherTypeEnum.Purchases, "PI"),
            (VoucherTypeEnum.PurchaseInvoice, "PI"), (VoucherTypeEnum.LocalPurchaseInvoice, "PI"), (VoucherTypeEnum.LocalPurchase, "PI"),
            (VoucherTypeEnum.PI, "PI"),
            (VoucherTypeEnum.CapitalPurchaseInvoiceVoucher, "CP"),
            (VoucherTypeEnum.PurchasesReturnVoucher, "PR"), (VoucherTypeEnum.PurchaseReturn, "PR"), (VoucherTypeEnum.PurReturn, "PR"),
            (VoucherTypeEnum.PR, "PR"),
            (VoucherTypeEnum.DebitNote, "DN"), (VoucherTypeEnum.DBNote, "DN"),
            (VoucherTypeEnum.PurchaseOrder, "PO"),
            (VoucherTypeEnum.Purchase, "GR"), (VoucherTypeEnum.GoodsReceivedPO, "GR"), (VoucherTypeEnum.PurchaseChallan, "GR"),
            (VoucherTypeEnum.AdditionalCost, "AC"),
            (VoucherTypeEnum.BarcodePrint, "DM"),
            (VoucherTypeEnum.StockIssueVoucher, "IS"), (VoucherTypeEnum.StockIssue, "IS"),
            (VoucherTypeEnum.Material_Issue, "MI"), (VoucherTypeEnum.Material_Receipt, "MR"),
            (VoucherTypeEnum.StockSettlementVoucher, "SS"), (VoucherTypeEnum.StockSettlement, "SS"),
            (VoucherTypeEnum.PhysicalStockAdjustmentVoucher, "SA"), (VoucherTypeEnum.VoucharTypeStockAdjustment, "SA"),
            (VoucherTypeEnum.Physical_Stock, "SA"),
            (VoucherTypeEnum.StockInWardVoucher, "BI"), (VoucherTypeEnum.BranchTransferIn, "BI"), (VoucherTypeEnum.BranchInward, "BI"),
            (VoucherTypeEnum.TransferIn, "BI"), (VoucherTypeEnum.StockIn, "BI"), (VoucherTypeEnum.RMD_Transfer, "BI"),
            (VoucherTypeEnum.StockOutWardVoucher, "TO"), (VoucherTypeEnum.BranchTransferOut, "TO"), (VoucherTypeEnum.BranchTransfer, "TO"),
            (VoucherTypeEnum.TransferJournalVoucher, "TO"), (VoucherTypeEnum.GatePassOut, "TO"), (VoucherTypeEnum.GatePassIn, "TO"),
            (VoucherTypeEnum.TransitReceiveClear, "TC"), (VoucherTypeEnum.StockTransferWithInprogress, "TP"),
            (VoucherTypeEnum.StockTransferWithDamage, "TD"),
            (VoucherTypeEnum.DamageCompensationNot, "DC"), (VoucherTypeEnum.ReceiveVouvher, "RC"),
            (VoucherTypeEnum.Requisition, "RQ"),
            (VoucherTypeEnum.ConversionStock, "SC"), (VoucherTypeEnum.StockConversion, "SC"), (VoucherTypeEnum.StockConversion_Issue, "SC"),
            (VoucherTypeEnum.StockConversion_Received, "SC"), (VoucherTypeEnum.NewStock, "SC"), (VoucherTypeEnum.Productions, "SC"),
            (VoucherTypeEnum.Receipe, "RP"),
            (VoucherTypeEnum.OpeningStockEntry, "OP"), (VoucherTypeEnum.OpeningStockBalance, "OP"),
            (VoucherTypeEnum.OpeningStockBaseList, "OP"), (VoucherTypeEnum.StockUploadOpening, "OP"),
            (VoucherTypeEnum.ClosingStockEntry, "CS"),
            (VoucherTypeEnum.JournalVoucher, "JV"), (VoucherTypeEnum.JournalVoucherCr, "JV"), (VoucherTypeEnum.JournalVoucherDr, "JV"),
            (VoucherTypeEnum.JournalVoucherCredit, "JV"),
            (VoucherTypeEnum.CashPayment, "CV"), (VoucherTypeEnum.CashReceipt, "CR"),
            (VoucherTypeEnum.BankPayment, "BP"), (VoucherTypeEnum.BankReceipt, "BR"),
            (VoucherTypeEnum.PaymentVoucher, "PV"), (VoucherTypeEnum.P, "PV"), (VoucherTypeEnum.NC, "PV"),
            (VoucherTypeEnum.ReceiptVoucher, "RV"), (VoucherTypeEnum.R, "RV"), (VoucherTypeEnum.C, "RV"),
            (VoucherTypeEnum.PartyReceipt, "RV"), (VoucherTypeEnum.GeneralReceiptLedger, "RV"),
            (VoucherTypeEnum.IncomeVoucher, "IV"), (VoucherTypeEnum.ExpensesVoucher, "EV"),
            (VoucherTypeEnum.IncomeBill, "IB"), (VoucherTypeEnum.ExpenseBill, "EB"),
            (VoucherTypeEnum.OB, "OB"), (VoucherTypeEnum.OpeningBalanceAdjustment, "OB"),
            (VoucherTypeEnum.PartyOpeningBalance, "PB"), (VoucherTypeEnum.SLBPM, "SL")
        };

        /// <summary>The prefix the voucher type's numbers carry, e.g. "TI" for a sales invoice; null for None.</summary>
        public static string GetVoucherDefaultPrefix(VoucherTypeEnum voucherType)
        {
            // Takes the first entry listed for the type; a type with no entry gives null.
            return VoucherPrefixes.Where(x => x.Type == voucherType).Select(x => x.Prefix).FirstOrDefault();
        }

        /// <summary>The voucher type a stored prefix stands for (case ignored); None for an unknown prefix.</summary>
        public static VoucherTypeEnum GetVoucherType(string prefix)
        {
            // A null prefix becomes empty text and surrounding spaces are dropped, so " ti " finds
            // the same type as "TI"; empty text matches no entry.
            var key = (prefix ?? "").Trim();
            // DefaultIfEmpty supplies None when nothing matches; otherwise First keeps the
            // earliest listed type, so "PI" gives PurchaseInvoiceVoucher, not the type named PI.
            return VoucherPrefixes.Where(x => string.Equals(x.Prefix, key, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Type).DefaultIfEmpty(VoucherTypeEnum.None).First();
        }

        /// <summary>
        /// The number and the voucher-number tail "number-division-fiscal year" (e.g. "12-A-1"),
        /// which follows the prefix in VCHRNO.
        /// </summary>
        public static (int Number, string Vchrno) CreateVchrno(string number, string division, string phiscalId)
        {
            // int.Parse throws on text that is not a whole number or is beyond int's range;
            // parsing drops leading zeros, so "007" with "A" and "1" gives 7 and "7-A-1".
            var vn = int.Parse(number);
            return (vn, vn + "-" + division + "-" + phiscalId);
        }

        /// <summary>
        /// Sets up a new voucher's number: the series' prefix (or the type's default prefix), the
        /// next number after the highest one stored for that prefix, division and fiscal year, the
        /// "division-fiscal year" suffix and VCHRNO.
        /// </summary>
        public static void GetNextNumber(TrnMainBaseModel trnMain, VoucherSeries series)
        {
            // A null series, or one with an empty prefix, falls back to the voucher type's default
            // prefix.
            var prefix = string.IsNullOrEmpty(series?.Prefix) ? GetVoucherDefaultPrefix(trnMain.VoucherType) : series.Prefix;
            // The highest number is sought only in the main table resolved for this voucher type.
            var table = TransactionTableResolver.GetPrimaryMain(trnMain.VoucherType);
            using (var conn = new SqlConnection(DataConnectionString))
            {
                // The number is the text between the prefix and the first dash: for "TI" and
                // "TI12-A-1", SUBSTRING starts at 3 and takes CHARINDEX('-', 'TI12-A-1-') - 2 - 1
                // = 2 characters, "12". The appended dash keeps CHARINDEX above zero for a VCHRNO
                // with no dash. The LIKE pattern needs a digit right after the prefix, TRY_CONVERT
                // turns non-numbers into NULL, which MAX skips, and only rows of the same division
                // and fiscal year count.
                var last = conn.ExecuteScalar<int?>(
                    "SELECT MAX(TRY_CONVERT(INT, SUBSTRING(VCHRNO, LEN(@Prefix) + 1, CHARINDEX('-', VCHRNO + '-') - LEN(@Prefix) - 1))) FROM " + table +
                    " WHERE VCHRNO LIKE @Pattern AND DIVISION = @DIVISION AND PhiscalID = @PhiscalID",
                    new { Prefix = prefix, Pattern = prefix + "[0-9]%", trnMain.DIVISION, trnMain.PhiscalID });
                trnMain.VoucherPrefix = prefix;
                // With no matching rows MAX is NULL and the series starts at 1; a stored highest
                // of 12 gives 13.
                trnMain.VoucherNumber = (last ?? 0) + 1;
                // Division "A" and fiscal year 1 give the suffix "A-1".
                trnMain.VoucherSuffix = trnMain.DIVISION + "-" + trnMain.PhiscalID;
                // The prefix is joined to the number with no separator, the same shape the query
                // above splits, e.g. "TI" and 13 give "TI13-A-1".
                trnMain.VCHRNO = prefix + CreateVchrno(trnMain.VoucherNumber.ToString(), trnMain.DIVISION, trnMain.PhiscalID).Vchrno;
            }
        }

        /// <summary>
        /// The caption of a reprinted bill, counting the prints logged for it so far:
        /// "Copy of Original - 1" for the first reprint, and so on.
        /// </summary>
        public static string GetReprintCaption(string vchrno, string phiscalId, string division)
        {
            using (var conn = new SqlConnection(DataConnectionString))
            {
                // Every print logged for this bill in its division and fiscal year is counted.
                var printed = conn.ExecuteScalar<int>("SELECT COUNT(*) FROM tblPrintLog WHERE VCHRNO = @vchrno AND DIVISION = @division AND PHISCALID = @phiscalId",
                    new { vchrno, division, phiscalId });
                // With no prints logged the caption is "Copy of Original - 1"; three logged prints
                // give "Copy of Original - 4".
                return "Copy of Original - " + (printed + 1);
            }
        }
    }
}
