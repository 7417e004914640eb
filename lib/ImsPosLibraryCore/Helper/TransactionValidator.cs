using ImsPosLibraryCore.Models;
using System;
using System.Linq;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The groups of voucher types that the entry screens price and list items by; an instance
    /// checks a voucher that comes in without a screen (an uploaded invoice) before it is saved.
    /// </summary>
    public class TransactionValidator
    {
        private readonly TrnMainBaseModel trnMain;
        private readonly ConnectingUser user;

        public TransactionValidator(TrnMainBaseModel trnMain, ConnectingUser user)
        {
            this.trnMain = trnMain;
            this.user = user;
        }

        /// <summary>
        /// Throws when the voucher can't be saved: no lines, a line without an item or quantity,
        /// or a date outside the user's fiscal year.
        /// </summary>
        public void ValidateTransaction()
        {
            if (trnMain.ProdList == null || trnMain.ProdList.Count == 0)
                throw new Exception("Voucher " + trnMain.VCHRNO + " has no items.");
            var bad = trnMain.ProdList.FirstOrDefault(x => string.IsNullOrEmpty(x.MCODE) || x.Quantity == 0);
            if (bad != null)
                throw new Exception("Voucher " + trnMain.VCHRNO + ": line " + bad.SNO + " has no item or no quantity.");
            var year = user.userProfile.PhiscalYearInfo;
            if (year != null && (trnMain.TRNDATE.Date < year.BeginDate.Date || trnMain.TRNDATE.Date > year.EndDate.Date))
                throw new Exception("Voucher " + trnMain.VCHRNO + ": date " + trnMain.TRNDATE.ToShortDateString() + " is outside the fiscal year " + year.PhiscalID + ".");
        }

        /// <summary>Vouchers priced at the selling rate: sales, returns, orders, quotations, deliveries.</summary>
        public static readonly VoucherTypeEnum[] SRateVouchers =
        {
            VoucherTypeEnum.Sales, VoucherTypeEnum.SalesInvoiceVoucher, VoucherTypeEnum.TaxInvoice, VoucherTypeEnum.Sales_Invoice,
            VoucherTypeEnum.SalesVatBill, VoucherTypeEnum.LocalSaleInvoice, VoucherTypeEnum.BillPreview, VoucherTypeEnum.SalesInvoice,
            VoucherTypeEnum.Billing, VoucherTypeEnum.CashSaleInvoice, VoucherTypeEnum.SalesExchange,
            VoucherTypeEnum.SalesReturnVoucher, VoucherTypeEnum.SalesReturn, VoucherTypeEnum.CreditNote, VoucherTypeEnum.CreditNoteItemBase,
            VoucherTypeEnum.DeliveryVoucher, VoucherTypeEnum.Delivery, VoucherTypeEnum.SalesDelivery, VoucherTypeEnum.SalesChallan,
            VoucherTypeEnum.OrderDelivery, VoucherTypeEnum.DeliveryOrder, VoucherTypeEnum.DeliveryReturn, VoucherTypeEnum.ChallanReturn,
            VoucherTypeEnum.SalesReturn_OutSide, VoucherTypeEnum.SalesOrder, VoucherTypeEnum.OrderVoucher,
            VoucherTypeEnum.ProformaInvoice, VoucherTypeEnum.PerformaInvoice, VoucherTypeEnum.Performa,
            VoucherTypeEnum.QuotationOut, VoucherTypeEnum.SalesQuotation
        };

        /// <summary>Vouchers priced at the purchase rate: purchases, their returns, orders and receipts, opening stock.</summary>
        public static readonly VoucherTypeEnum[] PRateVouchers =
        {
            VoucherTypeEnum.Purchase, VoucherTypeEnum.PurchaseInvoiceVoucher, VoucherTypeEnum.Purchases, VoucherTypeEnum.PurchaseInvoice,
            VoucherTypeEnum.LocalPurchaseInvoice, VoucherTypeEnum.LocalPurchase, VoucherTypeEnum.PI, VoucherTypeEnum.CapitalPurchaseInvoiceVoucher,
            VoucherTypeEnum.PurchasesReturnVoucher, VoucherTypeEnum.PurchaseReturn, VoucherTypeEnum.PurReturn, VoucherTypeEnum.PR,
            VoucherTypeEnum.DebitNote, VoucherTypeEnum.PurchaseOrder, VoucherTypeEnum.GoodsReceivedPO, VoucherTypeEnum.PurchaseChallan,
            VoucherTypeEnum.QuotationIn, VoucherTypeEnum.OpeningStockEntry, VoucherTypeEnum.OpeningStockBalance,
            VoucherTypeEnum.OpeningStockBaseList, VoucherTypeEnum.StockUploadOpening, VoucherTypeEnum.ConversionStock,
            VoucherTypeEnum.StockConversion, VoucherTypeEnum.StockConversion_Issue, VoucherTypeEnum.NewStock
        };

        /// <summary>The purchase invoices proper (where service items are not listed when the setting says so).</summary>
        public static readonly VoucherTypeEnum[] PurchaseVouchers =
        {
            VoucherTypeEnum.Purchase, VoucherTypeEnum.PurchaseInvoiceVoucher, VoucherTypeEnum.Purchases, VoucherTypeEnum.PurchaseInvoice,
            VoucherTypeEnum.LocalPurchaseInvoice, VoucherTypeEnum.LocalPurchase, VoucherTypeEnum.PI
        };

        /// <summary>Stock moved between branches and warehouses, valued at the FIFO cost rate when BTransferByCRate is on.</summary>
        public static readonly VoucherTypeEnum[] FifoCRateVouchers =
        {
            VoucherTypeEnum.BranchTransferOut, VoucherTypeEnum.BranchTransfer, VoucherTypeEnum.StockOutWardVoucher,
            VoucherTypeEnum.StockIssue, VoucherTypeEnum.StockIssueVoucher, VoucherTypeEnum.StockSettlement
        };
    }
}
