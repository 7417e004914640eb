namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The kinds of voucher the screens enter, print and report on. Several names stand for the
    /// same kind of voucher (the screens grew their own names); each name is a value of its own, and
    /// VoucherPrefixes says which voucher-number prefix each one is stored under.
    /// </summary>
    public enum VoucherTypeEnum
    {
        None,

        // Sales side
        Sales, SalesInvoiceVoucher, TaxInvoice, Sales_Invoice, SalesVatBill, LocalSaleInvoice,
        BillPreview, SalesInvoice, Billing, CashSaleInvoice,
        SalesExchange,
        SalesReturnVoucher, SalesReturn,
        CreditNote, CreditNoteItemBase,
        DeliveryVoucher, Delivery, SalesDelivery, SalesChallan, OrderDelivery, DeliveryOrder,
        DeliveryReturn, ChallanReturn, SalesReturn_OutSide,
        SalesOrder, OrderVoucher,
        ProformaInvoice, PerformaInvoice, Performa,
        QuotationOut, SalesQuotation,
        QuotationIn,
        Sponsored,

        // Purchase side
        PurchaseInvoiceVoucher, Purchase, Purchases, PurchaseInvoice, LocalPurchaseInvoice, LocalPurchase, PI,
        CapitalPurchaseInvoiceVoucher,
        PurchasesReturnVoucher, PurchaseReturn, PurReturn, PR,
        DebitNote, DBNote,
        PurchaseOrder,
        GoodsReceivedPO, PurchaseChallan,
        AdditionalCost,
        BarcodePrint,

        // Stock
        StockIssueVoucher, StockIssue,
        Material_Issue, Material_Receipt,
        StockSettlementVoucher, StockSettlement,
        PhysicalStockAdjustmentVoucher, VoucharTypeStockAdjustment, Physical_Stock,
        StockInWardVoucher, BranchTransferIn, BranchInward, TransferIn, StockIn, RMD_Transfer,
        StockOutWardVoucher, BranchTransferOut, BranchTransfer, TransferJournalVoucher, GatePassOut, GatePassIn,
        TransitReceiveClear, StockTransferWithInprogress, StockTransferWithDamage,
        DamageCompensationNot, ReceiveVouvher,
        Requisition,
        ConversionStock, StockConversion, StockConversion_Issue, StockConversion_Received, NewStock, Productions,
        Receipe,
        OpeningStockEntry, OpeningStockBalance, OpeningStockBaseList, StockUploadOpening,
        ClosingStockEntry,

        // Accounts
        JournalVoucher, JournalVoucherCr, JournalVoucherDr, JournalVoucherCredit,
        CashPayment, CashReceipt, BankPayment, BankReceipt,
        PaymentVoucher, P, NC, PartyReceipt,
        ReceiptVoucher, R, C, GeneralReceiptLedger,
        IncomeVoucher, ExpensesVoucher, IncomeBill, ExpenseBill,
        OB, OpeningBalanceAdjustment, PartyOpeningBalance, SLBPM
    }
}
