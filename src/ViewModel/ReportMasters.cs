/*
 * Builds and keeps an in-memory catalogue of report definitions and copies a chosen definition
 * into the REPORTMASTER table. Each definition pairs a report name with a stored procedure,
 * default print layout, JSON for its option groups, check boxes and fixed parameters, and its
 * drill-down context menus. InitializeReportMasterList must run first. It resolves menu templates
 * from the lazily built ListOfContextMenu through GetContextMenuList, then creates entries through
 * GetReport, which calls GetFixParamJson, GetChkJson and GetOptJson keyed on the same name.
 * RefreshReportMasterTable later finds an entry in the static ReportMasterDataList by name and
 * either updates the matching row or inserts a new one through a stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibraryCore.Helper;
using Newtonsoft.Json;
using POS.Library;
using POS.Models;

namespace POS.ViewModel
{
    public class ReportMasters
    {
        /// <summary>
        /// Display name and lookup key. RefreshReportMasterTable compares it exactly and
        /// case-sensitively against the trimmed argument, and REPORTMASTER rows are selected and
        /// updated by it.
        /// </summary>
        public string REPORTNAME { get; set; }
        /// <summary>
        /// Stored procedure for the report; empty for most of the entries built directly with an
        /// object initializer in InitializeReportMasterList.
        /// </summary>
        public string PROCNAME { get; set; }
        public string XAML { get; set; }
        /// <summary>
        /// XAML resource dictionary text for print headers and footers; every entry gets
        /// DEFAULT_PRINT_PAGERESOURCE.
        /// </summary>
        public string PRINT_PAGERESOURCE { get; set; }
        public string OPTION1_PROC { get; set; }
        /// <summary>
        /// The PRINT_ size, margin, band and orientation properties all receive the defaults below
        /// when an entry is created, and Update writes each of them back to REPORTMASTER.
        /// </summary>
        public double PRINT_PAGEWIDTH { get; set; }
        public double PRINT_MARGINLEFT { get; set; }
        public double PRINT_MARGINTOP { get; set; }
        public double PRINT_MARGINRIGHT { get; set; }
        public double PRINT_MARGINBOTTOM { get; set; }
        public double PRINT_PAGEHEIGHT { get; set; }
        public double PRINT_PAGEHEADERHEIGHT { get; set; }
        public double PRINT_PAGEFOOTERHEIGHT { get; set; }
        public byte PRINT_ORIENTATION { get; set; }
        /// <summary>
        /// JSON array of ReportFixedParam from GetFixParamJson, or an empty string when the report
        /// has none; left null on entries built without GetReport.
        /// </summary>
        public string FixedReportParameters { get; set; }
        /// <summary>
        /// Holds a header template (company name, address, report name, and a From Date / To row)
        /// and a footer template (report name). The text holds placeholder tokens of the form
        /// {%Name&amp;}, and nothing in this class replaces them.
        /// </summary>
        private readonly static string DEFAULT_PRINT_PAGERESOURCE = "<ResourceDictionary xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://s.microsoft.com/winfx/2006/xaml\"  xmlns:syncfusion=\"http://schemas.syncfusion.com/wpf\"> <DataTemplate x:Key=\"HeaderTemplate\"><StackPanel><TextBlock FontSize=\"16\" FontWeight=\"SemiBold\" HorizontalAlignment=\"Center\" Text=\"{%CompanyName&}\"/><TextBlock FontSize=\"12\" HorizontalAlignment=\"Center\" Text=\"{%CompanyAddress&}\" /><TextBlock FontSize=\"14\" FontWeight=\"SemiBold\" HorizontalAlignment=\"Center\" Text=\"{%ReportName&}\" /><StackPanel Orientation=\"Horizontal\" HorizontalAlignment=\"Center\"><TextBlock FontSize=\"12\" Width=\"80\"  Height=\"100\" Text=\"From Date :\" /><TextBlock FontSize=\"12\" Height=\"100\"  Width=\"80\" Text=\"{%Date1&}\" /><TextBlock FontSize=\"12\" Height=\"100\" Width=\"80\" Text=\"To :\" /><TextBlock FontSize=\"12\" Height=\"100\" Width=\"80\" Text=\"{%Date2&}\" /></StackPanel></StackPanel></DataTemplate><DataTemplate x:Key=\"FooterTemplate\"><Grid x:Name=\"FooterPanel\"><TextBlock HorizontalAlignment=\"Left\" Text=\"{%ReportName&}\" /></Grid></DataTemplate></ResourceDictionary>";
        /// <summary>
        /// Page defaults shared by every entry: width 29.7 against height 21 makes the page wider
        /// than tall, with equal margins of 1.27 on all four sides. The units are not stated in
        /// this class.
        /// </summary>
        private readonly static double DEFAULT_PRINT_PAGEWIDTH = 29.7;
        private readonly static double DEFAULT_PRINT_MARGINLEFT = 1.27;
        private readonly static double DEFAULT_PRINT_MARGINTOP = 1.27;
        private readonly static double DEFAULT_PRINT_MARGINRIGHT = 1.27;
        private readonly static double DEFAULT_PRINT_MARGINBOTTOM = 1.27;
        private readonly static double DEFAULT_PRINT_PAGEHEIGHT = 21;
        /// <summary>
        /// Header and footer band heights, in the same units as the page size.
        /// </summary>
        private readonly static double DEFAULT_PRINT_PAGEHEADERHEIGHT = 2.5;
        private readonly static double DEFAULT_PRINT_PAGEFOOTERHEIGHT = 0.8;
        private readonly static byte DEFAULT_PRINT_ORIENTATION = 1;
        /// <summary>
        /// Shared catalogue, null until InitializeReportMasterList assigns it. If
        /// RefreshReportMasterTable runs before that, its lookup throws and the catch passes the
        /// error to LocalSettings.ProcessError. Reinitializing replaces the whole collection
        /// instance, so views bound to the old instance see no change notifications.
        /// </summary>
        public static ObservableCollection<ReportMasters> ReportMasterDataList;
        /// <summary>
        /// Each name constant is used four ways: as a REPORTNAME value, as a switch label in the
        /// three JSON builders, as a token in the comma-separated ReportName of context menu
        /// templates, and as the key for rows already saved in REPORTMASTER. Changing one string
        /// changes all four uses at once.
        /// </summary>
        public const string Debtors_Report = "Debtors Report";
        public const string Debtors_Report_wDelivery = "Debtors Report With Delivery";
        public const string Creditors_Report = "Creditors Report";
        public const string Stock_ABC_Analysis_Report = "Stock ABC Analysis Report";
        public const string VatSalesRegisterReport = "Vat Sales Register Report";
        public const string CreditNoteRegisterReport = "Credit Note Register Report";
        public const string SalesBook_Report = "Sales Book Report";
        public const string SalesReport_ItemWise = "Sales Report-Item Wise";
        public const string ConsolidatedSalesReport_ItemWise = "Consolidated Sales Report-Item Wise";
        public const string SalesReport_ItemWiseDetail = "SalesReport-ItemWise-Detail";
        public const string PurchaseReport_ItemWiseDetail = "Purchase Report-Item Wise Detail";
        public const string PurchaseBook_Report = "Purchase Book Report";
        public const string PurchaseRegisterReport = "Purchase Register Report";
        public const string DebitNoteRegisterReport = "Debit Note Register Report";
        public const string PurchaseReturnBook_Report = "Purchase Return Book Report";
        public const string DebitNoteBook_Report = "Debit Note Book Report";
        public const string PurchaseReport_ItemWise = "Purchase Report-Item Wise";
        public const string BalanceSheet = "Balance Sheet";
        public const string AccountGroupLedger = "Account Group Ledger";
        public const string PartyGroupLedger = "Party Group Ledger";
        public const string ConsolidatedAccountLedger = "Consolidated Account Ledger";
        public const string ConsolidatedPartyLedger = "Consolidated Party Ledger";
        public const string StockVarianceReport = "Stock Variance Report";
        public const string StockPosition = "Stock Position";
        public const string StockLedger = "Stock Ledger";
        public const string ProfitabilitySalesAnalysis = "Profitability Sales Analysis Report";
        public const string Top_N_Sales_Analysis_Report = "Top N Sales Analysis Report";
        public const string DayReport = "Day Report";
        public const string StockIssueRegisterReport = "Stock Issue Register";
        public const string BranchTransferReport = "Branch Transfer Report";
        public const string BranchTransferVariance = "Branch Transfer Variance Report";
        public const string Account_Ledger = "Account Ledger";
        public const string Party_Ledger = "Party Ledger";
        public const string Party_Statement = "Party Statement";
        public const string Journal_Book = "Journal Book";
        public const string Sales_Collection_Report = "Sales Collection Report";
        public const string Trial_Balance = "Trial Balance";
        public const string Profit_N_Loss = "Profit & Loss Report";
        public const string CashBook = "Cash Book Report";
        public const string VoucherBook = "Voucher Book";
        public const string TopNPurchase = "Top N Purchase Report";
        public const string HotelRegisterReport = "Hotel Register Report";
        public const string HotelOccupencyReport = "Hotel Occupency Report";
        public const string StockPositionBatchReport = "Stock Position Batch Report";
        public const string RecepieReport = "Recepie Report";
        public const string BillScheduleReport = "Bill Schedule Report";
        public const string SalesReport_BillWise = "Sales Report-Bill Wise";
        public const string Item_Price_Change_Log = "Item Price Change Log";
        public const string PayoutEntryReport = "Payout Entry Report";
        public const string RolBySelfLifeReport = "Rol By Self Life Report";
        /// <summary>
        /// Menu names. GetContextMenuList compares these with ContextMenuDynamic.MenuName by exact
        /// equality, so they must match the ListOfContextMenu entries character for character.
        /// </summary>
        public const string DrillToLedgerSummary = "Drill To Ledger-Summary";
        public const string DrillToLedgerDetail = "Drill To Ledger-Detail";
        public const string DrillToVoucher = "Drill To Voucher";
        public const string DrillToStockLedger = "Drill To Stock-Ledger";
        public const string DrillToSalesItemWise = "Drill To Sales-Item Wise";
        public const string DrillToPurchaseItemWise = "Drill To Purchase-Item Wise";
        public const string DrillToCreditors = "Drill To Creditors";
        public const string DrillToDebtors = "Drill To Debtors";
        public const string DrillToDayWise = "Drill To Day Wise";
        public const string DrillToBillwise = "Drill To Bill Wise";
        /// <summary>
        /// Drill menus offered for this report. The list starts empty, so entries built without
        /// GetReport still have a non-null list.
        /// </summary>
        public List<ContextMenuDynamic> ContextMenus { get; set; } = new List<ContextMenuDynamic>();
        /// <summary>
        /// JSON view of ContextMenus. Reading serializes the current list. Assigning parses a JSON
        /// array into a new list and treats null as "[]", so the result is an empty list rather
        /// than null.
        /// </summary>
        public string ContextMenu { get => JsonConvert.SerializeObject(ContextMenus); set => ContextMenus = JsonConvert.DeserializeObject<List<ContextMenuDynamic>>(value ?? "[]"); }
        /// <summary>
        /// JSON array of ReportOptions groups from GetOptJson, or an empty string when the report
        /// has none.
        /// </summary>
        public string OPT_JSON { get; set; }
        /// <summary>
        /// JSON array of ReportCheckBox items from GetChkJson, or an empty string when the report
        /// has none.
        /// </summary>
        public string CHK_JSON { get; set; }
        /// <summary>
        /// Period preset name. GetReport defaults it to "Daily", and the catalogue passes "Yearly"
        /// or "Monthly" for some reports. Update writes it; Save does not send it.
        /// </summary>
        public string DateRange { get; set; }


        /// <summary>
        /// Rebuilds ReportMasterDataList from scratch, replacing any earlier collection. It reads
        /// GlobalSetting.HASVEHICLESALE, GlobalSetting.EnableBatch and GlobalClass.company while
        /// building, so those must be loaded first, and later changes to them take effect only
        /// after another call.
        /// </summary>
        public static void InitializeReportMasterList()
        {
            // Each drill list is resolved once, before the catalogue is built, by asking
            // GetContextMenuList for the named menus whose templates list this report. Names with
            // no matching template are dropped silently. Example: Party_Ledger asks for three
            // menus and gets the summary, detail and voucher templates, in that order.
            List<ContextMenuDynamic> _DrillToVoucher = GetContextMenuList(new string[] { DrillToVoucher }, Account_Ledger);
            List<ContextMenuDynamic> _DrillToPartyLedger_ = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail, DrillToVoucher }, Party_Ledger);
            List<ContextMenuDynamic> _DrillToJournal = GetContextMenuList(new string[] { DrillToVoucher }, Journal_Book);
            List<ContextMenuDynamic> _DrillToVoucherBook = GetContextMenuList(new string[] { DrillToVoucher }, VoucherBook);
            // The order of menu names here sets the order of the resulting list, because
            // GetContextMenuList appends in input order; the sales book gets voucher, bill-wise
            // and day-wise in that sequence.
            List<ContextMenuDynamic> _DrillToSalesBook = GetContextMenuList(new string[] { DrillToVoucher, DrillToBillwise, DrillToDayWise }, SalesBook_Report);
            // DebitNoteBook_Report finds its voucher drill in the template it shares with
            // Sales_Collection_Report and PurchaseBook_Report, because Find returns the first
            // template whose name list includes it.
            List<ContextMenuDynamic> _DrillToDebitNote = GetContextMenuList(new string[] { DrillToVoucher }, DebitNoteBook_Report);
            List<ContextMenuDynamic> _DrillToPurchase = GetContextMenuList(new string[] { DrillToVoucher, DrillToBillwise, DrillToDayWise }, PurchaseBook_Report);
            List<ContextMenuDynamic> _DrillToStockPosition = GetContextMenuList(new string[] { DrillToStockLedger }, StockPosition);
            List<ContextMenuDynamic> _DrillToStockLedger = GetContextMenuList(new string[] { DrillToVoucher }, StockLedger);
            // Trial Balance and Balance Sheet each get four menus: ledger summary and detail from
            // the shared ledger templates, plus creditor and debtor drills that pair the ACID
            // column with FX_DebtorOrCreditor.
            List<ContextMenuDynamic> _DrillToTrailBalance = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail, DrillToCreditors, DrillToDebtors }, Trial_Balance);
            List<ContextMenuDynamic> _DrillToPandL = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail }, Profit_N_Loss);
            List<ContextMenuDynamic> _DrillToBalanceSheet = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail, DrillToCreditors, DrillToDebtors }, BalanceSheet);
            List<ContextMenuDynamic> _DrillToDebtors = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail }, Debtors_Report);
            List<ContextMenuDynamic> _DrillToCreditors = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail }, Creditors_Report);
            List<ContextMenuDynamic> _DrillToCashBook = GetContextMenuList(new string[] { DrillToVoucher }, CashBook);
            List<ContextMenuDynamic> _DrillToAccountGroupLedger = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail }, AccountGroupLedger);
            List<ContextMenuDynamic> _DrillToPartyGroupLedger = GetContextMenuList(new string[] { DrillToLedgerSummary, DrillToLedgerDetail }, PartyGroupLedger);
            // Both item-wise drills resolve to templates whose three parameters are all marked
            // IsOptional.
            List<ContextMenuDynamic> _DrillToSalesRepItemWise = GetContextMenuList(new string[] { DrillToSalesItemWise }, SalesReport_ItemWise);
            List<ContextMenuDynamic> _DrillToPurchaseRepItemWise = GetContextMenuList(new string[] { DrillToPurchaseItemWise }, PurchaseReport_ItemWise);
            List<ContextMenuDynamic> _DrillToSalesCollection = GetContextMenuList(new string[] { DrillToVoucher }, Sales_Collection_Report);
            List<ContextMenuDynamic> _DrillToPurchaseRegister = GetContextMenuList(new string[] { DrillToVoucher }, PurchaseRegisterReport);
            List<ContextMenuDynamic> _DrillToDebitNoteRegister = GetContextMenuList(new string[] { DrillToVoucher }, DebitNoteRegisterReport);
            List<ContextMenuDynamic> _DrillToCreditNoteRegister = GetContextMenuList(new string[] { DrillToVoucher }, CreditNoteRegisterReport);
            List<ContextMenuDynamic> _DrillToVatSalesRegister = GetContextMenuList(new string[] { DrillToVoucher }, VatSalesRegisterReport);
            List<ContextMenuDynamic> _DrillToStockPositionBatch = GetContextMenuList(new string[] { DrillToStockLedger }, StockPositionBatchReport);

            // The closing Where drops null elements, and only the VAT-conditional element can be
            // null, when the company VAT differs from its literal. REPORTNAME duplicates are not
            // checked. Entries built by object initializer keep null JSON fields and DateRange,
            // with an empty menu list. Debtors and Creditors share RSP_DEBTORSREPORT and differ
            // only by fixed FX_DebtorOrCreditor C or V; the party group and consolidated party
            // ledgers add FX_ISPARYGROUPLEDGER to their shared procedures.
            ReportMasterDataList = new ObservableCollection<ReportMasters>(new List<ReportMasters>
            {
                GetReport(AccountGroupLedger, "RSP_GROUPLEDGER", _DrillToAccountGroupLedger,"Yearly"),
                GetReport(PartyGroupLedger, "RSP_GROUPLEDGER", _DrillToPartyGroupLedger,"Yearly"),
                GetReport(ConsolidatedAccountLedger, "RSP_BRANCHWISE_CONSOLIDATED_LEDGERS", null, "Yearly"),
                GetReport(ConsolidatedPartyLedger, "RSP_BRANCHWISE_CONSOLIDATED_LEDGERS", null, "Yearly"),
                GetReport(Account_Ledger, "RSP_LEDGERREPORT", _DrillToVoucher, "Yearly"),
                GetReport(Party_Ledger, "RSP_LEDGERREPORT", _DrillToPartyLedger_,"Yearly"),
                GetReport(Party_Statement, "RSP_PARTYSTATEMENT", null, "Yearly"),
                GetReport(Debtors_Report, "RSP_DEBTORSREPORT", _DrillToDebtors,"Yearly"),
                GetReport(Debtors_Report_wDelivery, "RSP_DEBTORSREPORT_WITHDELIVERY", null, "Yearly"),
                GetReport("Pending Delivery Report", "RSP_PendingDeliveryReport_STR", null, "Yearly"),
                GetReport(Creditors_Report, "RSP_DEBTORSREPORT", _DrillToCreditors,"Yearly"),
                GetReport(SalesBook_Report, GlobalSetting.HASVEHICLESALE == 1 ? "RSP_SALESBOOKREPORT_VEHICLE" : "RSP_SALESBOOKREPORT", _DrillToSalesBook,"Daily"),
                GetReport(CashBook , "RSP_CASHBOOK_DAYWISE", _DrillToCashBook,"Daily"),
                GetReport("Bank Statement", "RSP_BANKSTATEMENT"),
                GetReport("Bank Status", "RSP_BANKSTATUS"),
                GetReport(Journal_Book, "RSP_JOURNALBOOK", _DrillToJournal),
                GetReport(VoucherBook, "RSP_VOUCHERBOOKREPORT", _DrillToVoucherBook),
                GetReport("Opening Balance Entry Report", "RSP_OPENINGENTRYALL_REPORT"),
                GetReport(Trial_Balance, "RSP_TRIALBALANCE", _DrillToTrailBalance),
                GetReport(Profit_N_Loss, "RSP_PLACCOUNT", _DrillToPandL,"Yearly"),
                GetReport(BalanceSheet, "RSP_BALANCESHEET_REPORT", _DrillToBalanceSheet,"Yearly"),
                GetReport(StockPosition, "RSP_STOCKREPORT", _DrillToStockPosition,"Yearly"),
		        GetReport("Consolidated Stock Position", "RSP_STOCKREPORT_CONSOLIDATED", null, "Yearly"),
                GetReport("Stock Position - Branchwise Summary", "RSP_STOCKREPORT_SUMMARY", null, "Yearly"),
                GetReport(StockLedger, "RSP_STOCKLEDGER", _DrillToStockLedger,"Yearly"),
                GetReport("Stock Valuation Report", "RSP_STOCKVALUATIONREPORT"),
                new ReportMasters {REPORTNAME = "Stock Valuation Report-Detail", PROCNAME = "", OPTION1_PROC = "",PRINT_PAGEWIDTH = DEFAULT_PRINT_PAGEWIDTH,PRINT_MARGINLEFT = DEFAULT_PRINT_MARGINLEFT,PRINT_MARGINTOP = DEFAULT_PRINT_MARGINTOP,PRINT_MARGINRIGHT = DEFAULT_PRINT_MARGINRIGHT,PRINT_MARGINBOTTOM = DEFAULT_PRINT_MARGINBOTTOM,PRINT_PAGEHEIGHT = DEFAULT_PRINT_PAGEHEIGHT,PRINT_PAGEHEADERHEIGHT = DEFAULT_PRINT_PAGEHEADERHEIGHT,PRINT_PAGEFOOTERHEIGHT = DEFAULT_PRINT_PAGEFOOTERHEIGHT, PRINT_ORIENTATION = DEFAULT_PRINT_ORIENTATION,PRINT_PAGERESOURCE = DEFAULT_PRINT_PAGERESOURCE},
                new ReportMasters {REPORTNAME = "PartyAccountReport", PROCNAME = "", OPTION1_PROC = "",PRINT_PAGEWIDTH = DEFAULT_PRINT_PAGEWIDTH,PRINT_MARGINLEFT = DEFAULT_PRINT_MARGINLEFT,PRINT_MARGINTOP = DEFAULT_PRINT_MARGINTOP,PRINT_MARGINRIGHT = DEFAULT_PRINT_MARGINRIGHT,PRINT_MARGINBOTTOM = DEFAULT_PRINT_MARGINBOTTOM,PRINT_PAGEHEIGHT = DEFAULT_PRINT_PAGEHEIGHT,PRINT_PAGEHEADERHEIGHT = DEFAULT_PRINT_PAGEHEADERHEIGHT,PRINT_PAGEFOOTERHEIGHT = DEFAULT_PRINT_PAGEFOOTERHEIGHT, PRINT_ORIENTATION = DEFAULT_PRINT_ORIENTATION,PRINT_PAGERESOURCE = DEFAULT_PRINT_PAGERESOURCE},
                GetReport("Opening Stock Position", "RSP_OPENINGSTOCK"),
                GetReport("Min Stock Position", "RSP_MINSTOCK"),
                GetReport("Max Stock Position", "RSP_MAXSTOCK"),
                GetReport("Re-Order Level Stock Position", "RSP_ROSTOCK"),
                GetReport("Stock Ageing Report", "RSP_STOCKAGEING"),
                GetReport(Stock_ABC_Analysis_Report, "RSP_STOCKABCREPORT"),
                GlobalSetting.EnableBatch == 1 ? GetReport("Item Expiry Report", "RSP_ITEMEXPIRYREPORT_BATCHWISE") : GetReport("Item Expiry Report", "RSP_ITEMEXPIRYREPORT"),
                GetReport("Settlement Stock Register", "RSP_STOCKSETTLEMNTREGISTER"),
                GetReport("Settlement Stock Position", "RSP_STOCKSETTLEMNTSTATUS"),
                GetReport("Stock Adjustment Register", "SP_STOCKADJUSTMENTREGISTER_TIMESTAMP"),
                GetReport(StockVarianceReport, "RSP_STOCKVARIANCEREPORT"),
                GetReport(StockIssueRegisterReport, "RSP_STOCKISSUEREGISTER"),
                GetReport(BranchTransferReport, "RSP_TRANSFER_INOUT_REPORT"),
                GetReport(BranchTransferVariance, "RSP_BranchTransferVariance"),
                GetReport(StockPositionBatchReport, "RSP_STOCKREPORT_BATCHWISE", _DrillToStockPositionBatch,"Yearly"),
                GetReport(PurchaseRegisterReport, "sp_PurchaseRegister", _DrillToPurchaseRegister),
                GetReport(DebitNoteRegisterReport, "sp_DebitNoteRegister", _DrillToDebitNoteRegister),
                GetReport(PurchaseBook_Report, "RSP_PURCHASEBOOKREPORT", _DrillToPurchase),
                GetReport(PurchaseReturnBook_Report, "RSP_PURCHASERETURNBOOKREPORT"),
                GetReport("Due Voucher Report", "RSP_DUEVOUCHERREPORT"),
                GetReport(DebitNoteBook_Report, "RSP_DEBITNOTEBOOKREPORT"),
                GetReport(PurchaseReport_ItemWise, "RSP_PURCHASEREPORT_ITEMWISE", _DrillToPurchaseRepItemWise, "Daily"),                GetReport(PurchaseReport_ItemWiseDetail, "RSP_PURCHASEREPORT_ITEMWISE_DETAIL"),
                GetReport(TopNPurchase, "RSP_TOPNPURCHASE_NEW"),
                GetReport("Purchase Report-Supplier Wise", "RSP_PURCHASEFIGURE_SUPPLIERWISE"),

                GetReport("Sales Position", "RSP_DAILYSALESPOSITION"),
                GetReport("Hourly Sales Report", "RSP_HOURLYSALESREPORT"),
                GetReport(Sales_Collection_Report, "RSP_SALESCOLLECTION", _DrillToSalesCollection),
                GetReport("Sales_Report_Branch_Wise_Summary", "RSP_BranchWiseSales"),
                GetReport("Cash Card Sales Report", "RSP_CASHCARDSALES"),
                GetReport("Requisition Vs Stock Analysis Report", "RSP_REQUISITION_VS_STOCK_ANALYSIS"),
                GetReport("SalesFigureAnalysis", "RSP_SALESFIGURE_PARTYWISE_SUMMARY"),
                GetReport(SalesReport_ItemWise, "RSP_SALESREPORT_ITEMWISE", _DrillToSalesRepItemWise, "Daily"),
                GetReport(ConsolidatedSalesReport_ItemWise, "RSP_BRANCHWISE_CONSOLIDATED_SALES"),
                GetReport("Sales Report-Party Wise", "RSP_SALESFIGURE_PARTYWISE"),
                GetReport(SalesReport_ItemWiseDetail, "RSP_SALESREPORT_ITEMWISE_DETAIL"),
                GetReport("SalesReport-BillWise", "RSP_SALESREPORT_ITEMWISE_DETAIL"),
                GetReport("SPA DSR", "RSP_LAKMEDSR"),
                GetReport("Department Wise Sales Report - Auto Mobile", "RSP_SALESREPORT_DEPARTMENTWISE_AUTOMOBILE"),
                GetReport("Customer Vs Items Sales Report", "RSP_PartyVsProductSalesReport"),
                GetReport(ProfitabilitySalesAnalysis, "RSP_PROFITIBILITYSALESANALYSIS"),
                GetReport(Top_N_Sales_Analysis_Report, "RSP_TOPNSALES"),
                GetReport("Worse Sales Analysis Report", "RSP_WORSESALESANALYSIS_TREE"),

                GetReport("Shift Close Report", "RSP_SHIFTCLOSEREPORT"),
                GetReport("Order vs Sales Report", "RSP_ORDERVSSALES"),
                GetReport(DayReport, "RSP_DAYREPORT"),
                GetReport("Daily Trial Report", "RSP_DAILYTRIAL"),

                GetReport("Top N Membership Sales", "RSP_TOPNMEMBERSHIPSALES"),
                GetReport("Membership Sales Report", "RSP_MEMBERSHIPREPORT_SUMMARY"),
                GetReport("Member Sales Figure - Summary", "RSP_MEMBERSALES_SUMMARY"),
                GetReport("Member Sales Figure - Detail", "RSP_MEMBERSALES_DETAIL"),
                GetReport("Membership Point Status Report", "RSP_MEMBERPOINTSTATUS"),
                GetReport("Promotion Sales Report", "RSP_PromotionSalesReport"),

                new ReportMasters {REPORTNAME = "Party Ageing Report", PROCNAME = "", OPTION1_PROC = "",PRINT_PAGEWIDTH = DEFAULT_PRINT_PAGEWIDTH,PRINT_MARGINLEFT = DEFAULT_PRINT_MARGINLEFT,PRINT_MARGINTOP = DEFAULT_PRINT_MARGINTOP,PRINT_MARGINRIGHT = DEFAULT_PRINT_MARGINRIGHT,PRINT_MARGINBOTTOM = DEFAULT_PRINT_MARGINBOTTOM,PRINT_PAGEHEIGHT = DEFAULT_PRINT_PAGEHEIGHT,PRINT_PAGEHEADERHEIGHT = DEFAULT_PRINT_PAGEHEADERHEIGHT,PRINT_PAGEFOOTERHEIGHT = DEFAULT_PRINT_PAGEFOOTERHEIGHT, PRINT_ORIENTATION = DEFAULT_PRINT_ORIENTATION,PRINT_PAGERESOURCE = DEFAULT_PRINT_PAGERESOURCE},
                new ReportMasters {REPORTNAME = "Materialized View (ANNEX 5)", PROCNAME = "SP_ANNEX7", OPTION1_PROC = "",PRINT_PAGEWIDTH = DEFAULT_PRINT_PAGEWIDTH,PRINT_MARGINLEFT = DEFAULT_PRINT_MARGINLEFT,PRINT_MARGINTOP = DEFAULT_PRINT_MARGINTOP,PRINT_MARGINRIGHT = DEFAULT_PRINT_MARGINRIGHT,PRINT_MARGINBOTTOM = DEFAULT_PRINT_MARGINBOTTOM,PRINT_PAGEHEIGHT = DEFAULT_PRINT_PAGEHEIGHT,PRINT_PAGEHEADERHEIGHT = DEFAULT_PRINT_PAGEHEADERHEIGHT,PRINT_PAGEFOOTERHEIGHT = DEFAULT_PRINT_PAGEFOOTERHEIGHT, PRINT_ORIENTATION = DEFAULT_PRINT_ORIENTATION,PRINT_PAGERESOURCE = DEFAULT_PRINT_PAGERESOURCE},

                GetReport("Transaction Activity Log", "RSP_UserWLogDetail"),
                GetReport(VatSalesRegisterReport, "RSP_VATSALESREGISTER", _DrillToVatSalesRegister),
                GlobalClass.company.VAT == "304460847" ? GetReport("Huawei Sales Register Report", "RSP_HUAWEI_SALESREGISTER") : null,
                GetReport(CreditNoteRegisterReport, "NSP_CREDITNOTEREGISTER", _DrillToCreditNoteRegister),
                GetReport("Annex - 13 Report", "RSP_ANNEX13REPORT",null,"Yearly"),
                GetReport("Annex - 10 Report", "RSP_ANNEX10",null,"Monthly"),

                GetReport("Tertiary Sales Report - Monthly", "TertiaryMonthlyFootfallSales"),
                GetReport("Tertiary Sales Report - Weekly", "TertiaryWeeklyFootFall"),
                GetReport("Tertiary Sales Report - Daily", "TertiaryDailySalesFootfall"),
                GetReport("Tertiary Sales Report Detail", "TertiarySalesDetail"),
                GetReport("Delivery Register Report","RSP_DELIVERYREGISTER_REPORT"),
                GetReport("DSR Report", "RSP_DSR"),
                GetReport("Franchise Royalty Report","RSP_HJ_FRANCHISE_ROYALTY_REPORT"),
                GetReport("Vehicle Sales Register","RSP_VEHICLESALESREGISTER"),
                GetReport("Vehicle Purchase Register","RSP_VEHICLEPURCHASEREGISTER"),
                GetReport("KOT Register Report","RSP_KOTREPORT"),
                GetReport("Kot Vs Prebill Vs Sales Report","RSP_KOT_VS_PREBILL_VS_SALES_REPORT"),
                GetReport("Item Master List","RSP_ITEMLIST"),
                GetReport("Party Master List","RSP_PARTYMASTER"),
                #region("Raw Reports")
                GetReport("Purchase Order Data", "RSP_PURCHASEORDER_RAW"),
                GetReport("Sales Order Data", "RSP_SALESORDER_RAW"),
                GetReport("Requisition Data", "RSP_REQUISITION_RAW"),
                GetReport("Consolidated Order Data", "RSP_CONSOLIDATEDORDER_RAW"),
                GetReport("Sales Data", "RSP_SALESDATA_RAW"),
                GetReport("Purchase Data", "RSP_PURCHASEDATA_RAW"),
                GetReport("Sales Return Data", "RSP_SALESRETURN_RAW"),
                GetReport("Purchase Return Data", "RSP_PURCHASERETURN_RAW"),
                GetReport("GRN Data", "RSP_GRNDATA_RAW"),
                GetReport("Item Purchase Rate History","RSP_ITEM_PURCHASE_RATE_HISTORY"),
                #endregion
                GetReport("Batch Price Report","RSP_BATCHPRICE_BREAKDOWN",null,"Yearly"),
                GetReport("Additional Costing Report","RSP_ADDITIONAL_COST_REPORT"),
                GetReport("RECEIPEREPORT","RSP_RECEIPEREPORT"),
                GetReport(BillScheduleReport,"RSP_BillScheduleReport"),
                GetReport(Item_Price_Change_Log,"RSP_ItemPriceChangeLog"),
                GetReport(PayoutEntryReport, "RSP_PAYOUTREPORT"),
                GetReport(RolBySelfLifeReport, "RSP_ROL_BY_SHELF_LIFE"),
                GetReport("Vat Other Adjustment Report","RSP_VATOTHERADJUSTMENTREPORT"),
                GetReport("Receipe Consumption Analysis Report","RSP_ReceipeConsumptionReport"),
                GetReport("Cash Drop Detail Report","RSP_CashDropDetails"),
                GetReport("Food Costing Report","RSP_FoodCosting"),
                GetReport("Settlement Stock Detail","RSP_StockSettlement"),
                GetReport(HotelRegisterReport, "HSP_HOTEL_REGISTER"),
                GetReport(HotelOccupencyReport, "HSP_OCCUPENCY_REPORT"),
            }.Where(x => x != null));
        }



        /// <summary>
        /// For each name in menus, in order, takes the first template in ListOfContextMenu whose
        /// MenuName equals it and whose ReportName list contains ReportName, ignoring case under
        /// the current culture. Each match goes through Clone and an as cast. A missing template,
        /// or a Clone result of another type, is skipped, so the list may be shorter than menus but
        /// is never null. Example: {DrillToVoucher} for Account_Ledger gives one item, from the
        /// ledger voucher template that reads the VNO column.
        /// </summary>
        public static List<ContextMenuDynamic> GetContextMenuList(string[] menus, string ReportName)
        {
            List<ContextMenuDynamic> ListMenu = new List<ContextMenuDynamic>();
            foreach (var menu in menus)
            {
                // Names are split on commas without trimming, so a space after a comma becomes
                // part of the next name and stops it from matching. Every template needs a
                // non-null ReportName, or Split throws. Because Find stops at the first hit,
                // template order decides which template wins when two list the same report under
                // the same menu name.
                var conMenu = ListOfContextMenu.Find(x => x.MenuName == menu &&
                x.ReportName.Split(',').Any(y => y.Equals(ReportName, StringComparison.CurrentCultureIgnoreCase)))?.Clone() as ContextMenuDynamic;
                if (conMenu != null)
                {
                    ListMenu.Add(conMenu);
                }
            }
            // Empty when menus is empty or nothing matched.
            return ListMenu;
        }

        /// <summary>
        /// Backing field for the lazily built template list; null until the getter first runs.
        /// </summary>
        static List<ContextMenuDynamic> _ListOfContextMenu;

        /// <summary>
        /// Drill menu templates, created on first read; later reads return the same list instance.
        /// Each template sets a comma-separated ReportName listing the reports that offer it and a
        /// MenuName. It also sets a DrillReportName target, a DrillType, or both. Its Parameters
        /// pair a ColumnName with a ParameterName, or carry a fixed Value when ColumnName is empty.
        /// </summary>
        public static List<ContextMenuDynamic> ListOfContextMenu
        {
            get
            {
                // Built once only. Mutating the returned list, or a template in it, changes what
                // later GetContextMenuList calls find.
                if (_ListOfContextMenu == null)
                {
                    _ListOfContextMenu = new List<ContextMenuDynamic>();
                    // Ledger templates. The summary drill pairs B_ACID with PLEDGER_ACID and
                    // targets Party_Ledger. The detail drill adds an OptParams entry with no
                    // column, whose Value is an OPT_SHOWSUMMARY_REPORT group preset to Detail with
                    // value "0". That follows the coding used by the option groups in GetOptJson,
                    // where Summary is "1".
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{Party_Ledger},{Account_Ledger}", MenuName = DrillToLedgerSummary, DrillReportName = Party_Ledger, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "B_ACID", ParameterName = "PLEDGER_ACID" } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{Party_Ledger},{Account_Ledger}", MenuName = DrillToLedgerDetail, DrillReportName = Party_Ledger, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "B_ACID", ParameterName = "PLEDGER_ACID" }, new ContextMenuParameter { ColumnName = "", ParameterName = "OptParams", Value = new ReportOptions { ParamName = "OPT_SHOWSUMMARY_REPORT", Options = new ObservableCollection<RptOption>() { new RptOption() { Option = "Detail", Checked = 1, Value = "0" } } } } } });
                    // The ledger voucher drill reads the VNO column. Most other voucher templates
                    // read VCHRNO, and the cash book reads VOUCHER; each names the column its own
                    // report's rows carry.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{Party_Ledger},{Account_Ledger}", MenuName = DrillToVoucher, DrillType = ReportDrillType.Voucher, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "VNO", ParameterName = "VCHRNO" } } });
                    // This template comes before the later one that also lists PurchaseBook_Report
                    // under DrillToVoucher, so Find picks this one for that report; both pair
                    // VCHRNO with VCHRNO.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{Sales_Collection_Report},{PurchaseBook_Report},{DebitNoteBook_Report}", MenuName = DrillToVoucher, DrillType = ReportDrillType.Voucher, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "VCHRNO", ParameterName = "VCHRNO" } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{StockLedger}", MenuName = DrillToVoucher, DrillType = ReportDrillType.Voucher, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "VCHRNO", ParameterName = "VCHRNO" } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{CashBook}", MenuName = DrillToVoucher, DrillType = ReportDrillType.Voucher, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "VOUCHER", ParameterName = "VCHRNO" } } });
                    // Stock drills target StockLedger and pair the MCODE column with the MCODE
                    // parameter; the batch stock position template at the end does the same.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{StockPosition}", MenuName = DrillToStockLedger, DrillReportName = StockLedger, DrillType = ReportDrillType.Report, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "MCODE", ParameterName = "MCODE" } } });
                    // Ledger drills for seven summary reports read ACID, not the B_ACID the ledger
                    // reports use. The detail variant below carries the same OptParams preset as
                    // the ledger detail drill.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{Trial_Balance},{BalanceSheet},{Profit_N_Loss},{Debtors_Report},{Creditors_Report},{AccountGroupLedger},{PartyGroupLedger}", MenuName = DrillToLedgerSummary, DrillReportName = Party_Ledger, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "ACID", ParameterName = "PLEDGER_ACID" } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{Trial_Balance},{BalanceSheet},{Profit_N_Loss},{Debtors_Report},{Creditors_Report},{AccountGroupLedger},{PartyGroupLedger}", MenuName = DrillToLedgerDetail, DrillReportName = Party_Ledger, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "ACID", ParameterName = "PLEDGER_ACID" }, new ContextMenuParameter { ColumnName = "", ParameterName = "OptParams", Value = new ReportOptions { ParamName = "OPT_SHOWSUMMARY_REPORT", Options = new ObservableCollection<RptOption>() { new RptOption() { Option = "Detail", Checked = 1, Value = "0" } } } } } });
                    // The Creditors and Debtors drills pair ACID with FX_DebtorOrCreditor, the
                    // same parameter name GetFixParamJson fixes to V or C for those two target
                    // reports.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{BalanceSheet},{Trial_Balance}", MenuName = DrillToCreditors, DrillReportName = Creditors_Report, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "ACID", ParameterName = "FX_DebtorOrCreditor" } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{BalanceSheet},{Trial_Balance}", MenuName = DrillToDebtors, DrillReportName = Debtors_Report, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "ACID", ParameterName = "FX_DebtorOrCreditor" } } });

                    // Item-wise drills pair MCAT, PTYPEID and MCODE with MENUCAT, PTYPE and
                    // MGROUP, each marked IsOptional.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{SalesReport_ItemWise}", MenuName = DrillToSalesItemWise, DrillType = ReportDrillType.Report, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "MCAT", ParameterName = "MENUCAT", IsOptional = true }, new ContextMenuParameter { ColumnName = "PTYPEID", ParameterName = "PTYPE", IsOptional = true }, new ContextMenuParameter { ColumnName = "MCODE", ParameterName = "MGROUP", IsOptional = true } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{PurchaseReport_ItemWise}", MenuName = DrillToPurchaseItemWise, DrillType = ReportDrillType.Report, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "MCAT", ParameterName = "MENUCAT", IsOptional = true }, new ContextMenuParameter { ColumnName = "PTYPEID", ParameterName = "PTYPE", IsOptional = true }, new ContextMenuParameter { ColumnName = "MCODE", ParameterName = "MGROUP", IsOptional = true } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{SalesBook_Report}", MenuName = DrillToVoucher, DrillType = ReportDrillType.Voucher, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "VCHRNO", ParameterName = "VCHRNO" } } });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{PurchaseBook_Report},{PurchaseRegisterReport},{DebitNoteRegisterReport},{VatSalesRegisterReport},{CreditNoteRegisterReport},", MenuName = DrillToVoucher, DrillType = ReportDrillType.Voucher, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "VCHRNO", ParameterName = "VCHRNO" } } });
                    // The day-wise drill pairs the single PARTICULARS column with DATE1, DATE2 and
                    // OPT_REPORT_TYPE, so one clicked value feeds all three parameters; the
                    // bill-wise drill below does the same with TRNDATE.
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{SalesBook_Report},{PurchaseBook_Report}", MenuName = DrillToDayWise, DrillType = ReportDrillType.Report, Parameters = new List<ContextMenuParameter> {
                            new ContextMenuParameter{ ColumnName = "PARTICULARS" ,ParameterName = "DATE1"},
                            new ContextMenuParameter{ ColumnName = "PARTICULARS" ,ParameterName = "DATE2"},
                            new ContextMenuParameter{ ColumnName = "PARTICULARS", ParameterName = "OPT_REPORT_TYPE"}} });
                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{SalesBook_Report},{PurchaseBook_Report}", MenuName = DrillToBillwise, DrillType = ReportDrillType.Report, Parameters = new List<ContextMenuParameter> {
                            new ContextMenuParameter{ ColumnName = "TRNDATE" ,ParameterName = "DATE1"},
                            new ContextMenuParameter{ ColumnName = "TRNDATE" ,ParameterName = "DATE2"},
                            new ContextMenuParameter{ ColumnName = "TRNDATE" ,ParameterName = "OPT_REPORT_TYPE"}} });

                    _ListOfContextMenu.Add(new ContextMenuDynamic() { ReportName = $"{StockPositionBatchReport}", MenuName = DrillToStockLedger, DrillReportName = StockLedger, DrillType = ReportDrillType.Report, Parameters = new List<ContextMenuParameter>() { new ContextMenuParameter { ColumnName = "MCODE", ParameterName = "MCODE" } } });
                }
                return _ListOfContextMenu;
            }
        }

        /// <summary>
        /// Creates an entry with every print default, the given procedure, and the three JSON
        /// strings derived from ReportName. ListContextMenu defaults to a new empty list and
        /// DateRange to "Daily". Example: GetReport(Creditors_Report, "RSP_DEBTORSREPORT", menus,
        /// "Yearly") gets FX_DebtorOrCreditor = V, an empty CHK_JSON, and the option groups
        /// OPT_EXNEGETIVE and OPT_TREE.
        /// </summary>
        static ReportMasters GetReport(string ReportName,string StoredProcedure,List<ContextMenuDynamic> ListContextMenu=null,string DateRange="Daily")
        {
            // Replacing null keeps ContextMenus non-null, so the ContextMenu getter yields "[]"
            // rather than "null".
            if (ListContextMenu == null) ListContextMenu = new List<ContextMenuDynamic>();
            // The three JSON builders switch on the exact ReportName text, so the name passed here
            // must equal their case labels for its options to appear. The menu list is assigned by
            // reference, not rebuilt.
            return new ReportMasters {    REPORTNAME = ReportName,        PROCNAME = StoredProcedure,        OPTION1_PROC = "",        PRINT_PAGEWIDTH = DEFAULT_PRINT_PAGEWIDTH,        PRINT_MARGINLEFT = DEFAULT_PRINT_MARGINLEFT,        PRINT_MARGINTOP = DEFAULT_PRINT_MARGINTOP,        PRINT_MARGINRIGHT = DEFAULT_PRINT_MARGINRIGHT, PRINT_MARGINBOTTOM = DEFAULT_PRINT_MARGINBOTTOM,        PRINT_PAGEHEIGHT = DEFAULT_PRINT_PAGEHEIGHT,        PRINT_PAGEHEADERHEIGHT = DEFAULT_PRINT_PAGEHEADERHEIGHT,        PRINT_PAGEFOOTERHEIGHT = DEFAULT_PRINT_PAGEFOOTERHEIGHT,        PRINT_ORIENTATION = DEFAULT_PRINT_ORIENTATION,        PRINT_PAGERESOURCE = DEFAULT_PRINT_PAGERESOURCE,        FixedReportParameters = GetFixParamJson(ReportName),        CHK_JSON = GetChkJson(ReportName),        OPT_JSON = GetOptJson(ReportName),ContextMenus= ListContextMenu ,DateRange = DateRange    };
        }

        /// <summary>
        /// Writes one catalogue entry to REPORTMASTER. The name is trimmed before both the
        /// in-memory lookup, which is exact and case-sensitive, and the query. When a row with that
        /// name exists, Update overwrites it; otherwise Save creates it through CREATE_REPORT. A
        /// false result shows a warning box and returns. Exceptions, including those from an
        /// uninitialized catalogue or a null name, go to LocalSettings.ProcessError instead of
        /// propagating.
        /// </summary>
        public static void RefreshReportMasterTable(string ReportName)
        {
            try
            {
                var selectedRpt = ReportMasterDataList.FirstOrDefault(x => x.REPORTNAME == ReportName.Trim());
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Existence check only; the rows are counted and not otherwise used. Dapper
                    // buffers query results into a list by default, so Count() does not re-run the
                    // query.
                    var savedRpt = con.Query<ReportMasters>("SELECT * FROM REPORTMASTER WHERE REPORTNAME = @ReportName", new { ReportName = ReportName.Trim() });
                    if (savedRpt != null && savedRpt.Count() > 0)
                    {
                        // Update also returns false after catching an exception, and in that case
                        // the user sees Update's own message box before this warning.
                        if (!selectedRpt.Update(con))
                        {
                            MessageBox.Show("Failed to refresh on ReportMaster: " + selectedRpt.REPORTNAME, "Refreshing ReportMaster", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                    else
                    {
                        // A name missing from both the catalogue and the table stops here. The
                        // warning text then ends with nothing after the colon, since
                        // selectedRpt?.REPORTNAME is null and concatenates as empty.
                        if (selectedRpt == null || !selectedRpt.Save(con))
                        {
                            MessageBox.Show("Failed to refresh On ReportMaster :" + selectedRpt?.REPORTNAME, "Refreshing ReportMaster", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by Save also arrive here.
                LocalSettings.ProcessError(ex, "Refreshing Report Master");
            }
        }

        /// <summary>
        /// Inserts through the CREATE_REPORT stored procedure, sending only REPORTNAME, PROCNAME,
        /// FixedReportParameters, CHK_JSON and OPT_JSON; print settings and DateRange are not sent.
        /// Returns true when the reported affected-row count is positive. Exceptions reach the
        /// caller unchanged.
        /// </summary>
        public bool Save(SqlConnection con)
        {
            try
            {
                // Dapper's Execute returns the row count the server reports for the procedure, so
                // what CREATE_REPORT reports decides the result.
                if ((con.Execute("CREATE_REPORT", new { REPORTNAME, PROCNAME, FixedReportParameters, CHK_JSON, OPT_JSON }, commandType: CommandType.StoredProcedure)) > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// Overwrites the procedure, print layout, fixed parameters and DateRange of the row with
        /// this REPORTNAME. CHK_JSON, OPT_JSON and ContextMenus are not written. Returns true only
        /// when exactly one row changed, so no matching row, or several rows with the same name,
        /// gives false.
        /// </summary>
        public bool Update(SqlConnection Con)
        {
            try
            {
                string query = @"UPDATE REPORTMASTER SET PROCNAME = @PROCNAME, PRINT_PAGERESOURCE = @PRINT_PAGERESOURCE, OPTION1_PROC = @OPTION1_PROC, PRINT_PAGEWIDTH = @PRINT_PAGEWIDTH, PRINT_MARGINLEFT = @PRINT_MARGINLEFT, PRINT_MARGINTOP = @PRINT_MARGINTOP, PRINT_MARGINRIGHT = @PRINT_MARGINRIGHT, PRINT_MARGINBOTTOM = @PRINT_MARGINBOTTOM, PRINT_PAGEHEIGHT = @PRINT_PAGEHEIGHT, PRINT_PAGEHEADERHEIGHT = @PRINT_PAGEHEADERHEIGHT, PRINT_PAGEFOOTERHEIGHT = @PRINT_PAGEFOOTERHEIGHT, PRINT_ORIENTATION=@PRINT_ORIENTATION,FIXEDREPORTPARAMETERS=@FixedReportParameters, DateRange = @DateRange  WHERE REPORTNAME = @REPORTNAME";

                // Passing this lets Dapper bind each @name in the statement to the property of the
                // same name; that is how @FixedReportParameters fills the FIXEDREPORTPARAMETERS
                // column.
                return (Con.Execute(query, this) == 1);
            }
            catch (Exception e)
            {
                // Shows the innermost available message with the report name appended directly
                // after it, then returns false instead of throwing.
                MessageBox.Show((e.InnerException ?? e).Message + this.REPORTNAME);
                return false;
            }
        }

        /// <summary>
        /// Serializes a report's check boxes into a JSON array of ReportCheckBox, each with Value
        /// "1". Reports with none, Debtors and Creditors included, and every unlisted name get an
        /// empty string, not "[]".
        /// </summary>
        private static string GetChkJson(string rptName)
        {
            List<ReportCheckBox> lstOpts = new List<ReportCheckBox>();
            string json = "";
            // A switch on a string compares exactly and case-sensitively, so each label must equal
            // the name passed to GetReport.
            switch (rptName)
            {
                // Debtors and Creditors return the still-empty json at once, the same result as
                // the default branch.
                case Debtors_Report:
                    return json;
                case Creditors_Report:
                    return json;
                case ("SalesBook_Report"):
                    lstOpts.AddRange(new List<ReportCheckBox>() {
                    new ReportCheckBox { Name = "CHK_INCLUDE_RETURN",  Value = "1" },
                     new ReportCheckBox { Name = "CHK_DISRATE",  Value = "1" },
                    new ReportCheckBox { Name = "CHK_SALESMANWISESUMMARY",  Value = "1" }
                });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                // The sales item-wise report offers four boxes; the purchase version below offers
                // three and lacks CHK_FilterByDayStartDate.
                case SalesReport_ItemWise:
                    lstOpts.AddRange(new List<ReportCheckBox>() {
                    new ReportCheckBox { Name = "CHK_DIVISIONWISEREPORT", Value = "1" },
                    new ReportCheckBox { Name = "CHK_SHOWINTERCOMPANYONLY", Value = "1" },
                    new ReportCheckBox { Name = "CHK_FilterByDayStartDate", Value = "1" },
                    new ReportCheckBox { Name = "CHK_BarcodeWise", Value = "1" }
                });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                case PurchaseReport_ItemWise:
                    lstOpts.AddRange(new List<ReportCheckBox>() {
                    new ReportCheckBox { Name = "CHK_DIVISIONWISEREPORT", Value = "1" },
                    new ReportCheckBox { Name = "CHK_SHOWINTERCOMPANYONLY", Value = "1" },
                    new ReportCheckBox { Name = "CHK_BarcodeWise", Value = "1" }
                });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                case PurchaseReport_ItemWiseDetail:
                    lstOpts.AddRange(new List<ReportCheckBox>() {new ReportCheckBox { Name = "CHK_BARCODEDETAIL", Value = "1" } , new ReportCheckBox { Name = "CHK_DIVISIONWISEREPORT", Value = "1" } , new ReportCheckBox { Name = "CHK_SHOWINTERCOMPANYONLY", Value = "1" },new ReportCheckBox { Name = "CHK_BarcodeWise", Value = "1" } });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                // Example: PurchaseBook_Report yields a one-element array whose item has Name
                // CHK_INCLUDE_RETURN and Value "1".
                case PurchaseBook_Report:
                    lstOpts.AddRange(new List<ReportCheckBox>() {new ReportCheckBox { Name = "CHK_INCLUDE_RETURN",  Value = "1" } });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                case StockVarianceReport:
                    lstOpts.AddRange(new List<ReportCheckBox>() {new ReportCheckBox { Name = "CHK_BYBARCODE",  Value = "1" } });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                // The two group ledgers fall through to one case. These and the stock ledger below
                // are the only boxes that also set ParamenterName, to the same text as Name.
                case AccountGroupLedger:
                case PartyGroupLedger:
                    lstOpts.AddRange(new List<ReportCheckBox>() {
                    new ReportCheckBox { Name = "CHK_DETAIL",  Value = "1" ,ParamenterName="CHK_DETAIL" }
                    });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                case StockLedger:
                    lstOpts.AddRange(new List<ReportCheckBox>() {
                    new ReportCheckBox { Name = "CHK_GRNWise",  Value = "1" ,ParamenterName="CHK_GRNWise" }
                    });
                    json = JsonConvert.SerializeObject(lstOpts);
                    return json;
                default:
                    return "";
            }
        }
        /// <summary>
        /// Serializes a report's option groups into a JSON array of ReportOptions. Each group has a
        /// ParamName and RptOption choices, and in every group here exactly one choice has Checked
        /// = 1 as the default. Unlisted names return an empty string. Debtors and Creditors return
        /// inside their case; all other cases break to the shared serialize at the end.
        /// </summary>
        private static string GetOptJson(string rptName)
        {
            List<ReportOptions> lstOpts = new List<ReportOptions>();
            // Values are always strings, even when numeric, and each parameter has its own coding.
            // OPT_SHOWDETAL_REPORT uses 0 for Summary and 1 for Detail; OPT_SHOWSUMMARY_REPORT
            // uses 1 for Summary and 0 for Detail.
            switch (rptName)
            {
                case Debtors_Report:
                case Creditors_Report:
                    // The balance filter defaults to ShowAll with value "10"; the other choices
                    // are 0, 1 and 2. The tree group offers LedgerWise (0) and GroupWise (1) and
                    // sets a Label separate from the Option text.
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions {                                Label = "Balance",                                Name = "Balance",ParamName = "OPT_EXNEGETIVE",                                OptionValue = "",
                                            Options = new ObservableCollection<RptOption>()
                                            {
                                                new RptOption { Option = "ShowNotZero",                    Value = "0", Checked = 0 },
                                                new RptOption { Option = "ShowGreater0",                    Value = "1", Checked = 0 },
                                                new RptOption { Option = "ShowLess0",                    Value = "2", Checked = 0 },
                                                new RptOption { Option = "ShowAll",                    Value = "10", Checked = 1 } } },
                        new ReportOptions { Label = "Tree", Name = "Tree",ParamName = "OPT_TREE", OptionValue = "",                        Options = new ObservableCollection<RptOption>() {new RptOption { Option = "LedgerWise",Label="Non Tree", Value = "0", Checked = 1 },new RptOption { Option = "GroupWise", Label = "Tree", Value = "1", Checked = 0 }                 }                              }
                    });
                    return JsonConvert.SerializeObject(lstOpts);
                // Counter or user grouping; here each Value repeats its option text rather than
                // using a numeric code.
                case ("Sales Position"):
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label = "Report By :",Name = "Report By",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {new RptOption { Option = "CounterWise", Value = "CounterWise", Checked = 1 }, new RptOption { Option = "UserWise", Value = "UserWise", Checked = 0 }                 }  }
                    });
                    break;
                // Two groups: OPT_FLAG with six choices coded 1 to 6, defaulting to Difference,
                // and OPT_STOCKCOUNTING with StockCounting (0) as default and PurchaseCounting
                // (1).
                case StockVarianceReport:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions {Label = "Stock Mode",Name = "OPT_FLAG",ParamName = "OPT_FLAG", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Difference",                   Value = "1",Checked = 1 },
                                           new RptOption { Option = "Excess",                   Value = "2",Checked = 0 },
                                           new RptOption { Option = "Shortage",                   Value = "3",Checked = 0 },
                                           new RptOption { Option = "Equal",                   Value = "4",Checked = 0 },
                                           new RptOption { Option = "NotInCount",                   Value = "5",Checked = 0 },
                                           new RptOption { Option = "All",                   Value = "6",Checked = 0 }    } },

                        new ReportOptions {Label = "Variance Base on",Name = "OPT_STOCKCOUNTING",ParamName = "OPT_STOCKCOUNTING", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "StockCounting",                   Value = "0",Checked = 1 },
                                           new RptOption { Option = "PurchaseCounting",                   Value = "1",Checked = 0 }    } }
                    });
                    break;
                // For ABC analysis Tree (1) is listed first and is the default, while the stock
                // position groups default to NonTree (0). OPT_WISE here sends the upper-case codes
                // ITEM, MGROUP and MCAT.
                case Stock_ABC_Analysis_Report:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label="Report Format :",Name = "reportformat",ParamName = "OPT_TREE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Tree",                   Value = "1",Checked = 1 },
                                           new RptOption { Option = "NonTree", Value = "0",Checked = 0 } }                                          },


                        new ReportOptions { Label="Report Type :",Name = "reporttype",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()   {
                                           new RptOption { Option = "Item",                   Value = "ITEM",Checked = 1 },
                                           new RptOption { Option = "Mgroup",                   Value = "MGROUP",Checked = 0 },
                                           new RptOption { Option = "MCat",                   Value = "MCAT",Checked = 0 }
                                           } }
                    });
                    break;
                // Sales item-wise reuses ParamName OPT_TREE for ItemBaseFormat 0 or
                // ItemGroupBaseFormat 1, and adds PTYPE to the OPT_WISE codes. The purchase
                // version below sends the same codes under different option text.
                case SalesReport_ItemWise:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label = "Report Format :",Name = "reportformat",ParamName = "OPT_TREE", OptionValue = "", Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "ItemBaseFormat",                   Value = "0",Checked = 1 },
                                           new RptOption { Option = "ItemGroupBaseFormat",                   Value = "1",Checked = 0 } } },


                        new ReportOptions { Label = "Report Type :",Name = "reporttype",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Item",                   Value = "ITEM",Checked = 1 },
                                           new RptOption { Option = "Mgroup",                   Value = "MGROUP",Checked = 0 },
                                           new RptOption { Option = "MCat",                   Value = "MCAT",Checked = 0 },
                                           new RptOption { Option = "Ptype",                   Value = "PTYPE",Checked = 0 }} }
                    });
                    break;
                case ("SalesBook_Reports"):
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label = "Report Type", Name = "OPT_REPORT_TYPE",ParamName = "OPT_REPORT_TYPE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "VoucherWise",Value = "1",Checked = 1 },
                                           new RptOption { Option = "DayWise",Value = "2",                                       Checked = 0 },
                                           new RptOption { Option = "MonthWise",Value = "3",Checked = 0 } } },
                        new ReportOptions { Label = "SummaryDetail",Name = "OPT_SHOWDETAL_REPORT", ParamName = "OPT_SHOWDETAL_REPORT", OptionValue = "", Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Summary",Value = "0",Checked = 1 },
                                           new RptOption { Option = "Detail",Value = "1",Checked = 0 } } },
                        new ReportOptions { Label = "DiscountSalesOnly",Name = "OPT_DISCOUNTEDSALES",ParamName="OPT_DISCOUNTEDSALES", OptionValue = "", Options = new ObservableCollection<RptOption>() {
                                           new RptOption { Option = "ShowAll",Value = "0",Checked = 1 },
                                           new RptOption { Option = "ShowCreditCard",                   Value = "1",                                      Checked = 0 },
                                           new RptOption { Option = "ShowGreater",Value = "2",Checked = 0 } } },
                        new ReportOptions { Label = "CounterSales",Name = "OPT_COUNTERSALES",ParamName="OPT_COUNTERSALES", OptionValue = "", Options = new ObservableCollection<RptOption>() {
                                           new RptOption { Option = "Both",                  Value = "0",Checked = 1  },
                                           new RptOption { Option = "CounterSalesOnly",                   Value = "1",Checked = 0 },
                                           new RptOption { Option = "TableSalesOnly",                  Value = "2",Checked = 0 } } },
                        new ReportOptions { Label = "ADBS",Name = "OPT_INAD",ParamName="OPT_INAD",OptionValue = "",Options = new ObservableCollection<RptOption>() {
                                            new RptOption {Option = "AD",Value = "0",Checked = 1  },
                                            new RptOption {Option = "BS",Value = "1",Checked = 0 } } }
                    });
                    break;
                case PurchaseReport_ItemWise:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label = "Report Format :",Name = "reportformat",ParamName = "OPT_TREE", OptionValue = "", Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "ItemBaseFormat",                   Value = "0",Checked = 1 },
                                           new RptOption { Option = "ItemGroupBaseFormat",                   Value = "1",Checked = 0 } } },


                        new ReportOptions {Label = "Report Type :",Name = "reporttype",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "ItemWiseReport",                   Value = "ITEM",Checked = 1 },
                                           new RptOption { Option = "GroupWiseReport",                   Value = "MGROUP",Checked = 0 },
                                           new RptOption { Option = "CategoryWiseReport",                   Value = "MCAT",Checked = 0 },
                                           new RptOption { Option = "ItemTypeWise",                   Value = "PTYPE",Checked = 0 } } }
                    });
                    break;
                // The purchase detail report sends OPT_WISE as the text codes BILLWISE or DAYWISE,
                // and its summary group follows the OPT_SHOWDETAL_REPORT coding.
                case PurchaseReport_ItemWiseDetail:
                    lstOpts.AddRange(new List<ReportOptions>() {
                                new ReportOptions { Label = "Report Type:",Name = "reporttype",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                                   new RptOption { Option = "BillWise",Value = "BILLWISE",Checked = 1 } ,
                                                   new RptOption { Option = "DayWise",Value = "DAYWISE",Checked = 0 } } },
                         new ReportOptions { Label = "SummaryDetail",Name = "OPT_SHOWDETAL_REPORT", ParamName = "OPT_SHOWDETAL_REPORT", OptionValue = "", Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Summary",Value = "0",Checked = 1 },
                                           new RptOption { Option = "Detail",Value = "1",Checked = 0 } } },
                    });
                    break;
                // Top N purchase numbers OPT_WISE 1 to 3 instead of text codes, and defaults
                // OPT_RMODE to Qty (1), the second choice.
                case TopNPurchase:
                    lstOpts.AddRange(new List<ReportOptions>() {
                       new ReportOptions { Label = "Report Type:",Name = "OPT_WISE",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "ItemWise",Value = "1",Checked = 1 } ,
                                           new RptOption { Option = "MGroupWise",Value = "2",Checked = 0 } ,
                                           new RptOption { Option = "SupplierWise",Value = "3",Checked = 0 }     } },
                        new ReportOptions { Label = "RMODE",Name = "OPT_RMODE",ParamName = "OPT_RMODE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Value",Value = "0",Checked = 0 },
                                           new RptOption { Option = "Qty",Value = "1",Checked = 1 } } }
                    });
                    break;
                // Three book reports share one option set and are told apart by FX_VOUCHER_TYPE
                // from GetFixParamJson. In OPT_INAD here AD is "1" and BS is "0".
                case PurchaseBook_Report:
                case PurchaseReturnBook_Report:
                case DebitNoteBook_Report:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label="Report Option", Name = "OPT_REPORT_TYPE",ParamName = "OPT_REPORT_TYPE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "VoucherWise",Value = "1",Checked = 1 }, new
                                                RptOption
                                           { Option = "DayWise",Value = "2",Checked = 0 },
                                           new RptOption { Option = "MonthWise",Value = "3",Checked = 0 } } },
                        new ReportOptions { Label="SummaryDetail",Name = "OPT_SHOWDETAL_REPORT", ParamName = "OPT_SHOWDETAL_REPORT", OptionValue = "", Options = new ObservableCollection<RptOption>() {
                                           new RptOption { Option = "Summary",Value = "0",Checked = 1 },
                                           new RptOption { Option = "Detail",Value = "1",                                       Checked = 0 } } },
                        new ReportOptions { Label="ADBS",Name = "OPT_INAD",ParamName="OPT_INAD",OptionValue = "",Options = new ObservableCollection<RptOption> {
                                           new RptOption { Option = "AD",Value = "1",Checked = 1  }, new
                                                RptOption
                                           { Option = "BS",Value = "0",Checked = 0 } } } });
                    break;
                // Balance sheet defaults to vertical (1) and Summary (1). It uses the same
                // OPT_SHOWSUMMARY_REPORT coding as the preset the ledger detail drills send.
                case BalanceSheet:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions {  Label="Report Option",Name = "OPT_ISVERTICAL_REPORT",ParamName="OPT_ISVERTICAL_REPORT", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "vertical",                  Value = "1",Checked = 1  },
                                           new RptOption { Option = "horizontal",                   Value = "0",Checked = 0 } } },
                        new ReportOptions {Label="SummaryDetail",Name = "OPT_SHOWSUMMARY_REPORT",ParamName="OPT_SHOWSUMMARY_REPORT",OptionValue = "",Options = new ObservableCollection<RptOption>() {
                                           new RptOption { Option = "Summary",                  Value = "1",Checked = 1  },
                                           new RptOption { Option = "Detail",                   Value = "0",Checked = 0 } } }

                    });
                    break;
                // Profit and loss offers only the vertical or horizontal group, defaulting to
                // vertical (1).
                case Profit_N_Loss:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions {  Label="Report Option",Name = "OPT_ISVERTICAL_REPORT",ParamName="OPT_ISVERTICAL_REPORT", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "vertical",                  Value = "1",Checked = 1  },
                                           new RptOption { Option = "horizontal",                   Value = "0",Checked = 0 } } }
                    });
                    break;
                // Voucher book: OPT_VTYPE sends RV for Income or PV for Expense, and OPT_REPMODE
                // filters by DateRange (0) or Voucher (1).
                case VoucherBook:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label="Voucher Type Selection",Name = "OPT_VTYPE",ParamName="OPT_VTYPE",OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Income",                  Value = "RV",Checked = 1  },
                                           new RptOption { Option = "Expense",                   Value = "PV",Checked = 0 } } },
                        new ReportOptions { Label = "Filter By", Name = "OPT_REPMODE",ParamName="OPT_REPMODE",OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "DateRange",                  Value = "0",Checked = 1  },
                                           new RptOption { Option = "Voucher",                   Value = "1",Checked = 0 } } }

                    });
                    break;

                // Day report: OPT_ENTRYDATEWISE defaults to DateWise (1), and its Label reuses the
                // voucher book's text. Its summary group follows OPT_SHOWSUMMARY_REPORT coding.
                case DayReport:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Label="Voucher Type Selection",Name = "OPT_ENTRYDATEWISE",ParamName="OPT_ENTRYDATEWISE",OptionValue = "",
                            Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "DateWise",                     Value = "1",Checked = 1  },
                                           new RptOption { Option = "VoucherWise",                   Value = "0",Checked = 0 } } },
                        new ReportOptions {Label="SummaryDetail",Name = "OPT_SHOWSUMMARY_REPORT",ParamName="OPT_SHOWSUMMARY_REPORT",OptionValue = "",Options = new ObservableCollection<RptOption>() {
                                           new RptOption { Option = "Summary",                  Value = "1",Checked = 1  },
                                           new RptOption { Option = "Detail",                   Value = "0",Checked = 0 } } }
                    });
                    break;
                // The default is Item (1), the second choice. The Name RepMode differs from the
                // ParamName OPT_WISE, and no Label is set.
                case ProfitabilitySalesAnalysis:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Name = "RepMode",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Mgroup",                   Value = "0",Checked = 0 },
                                           new RptOption { Option = "Item",                   Value = "1",Checked = 1 },
                                           new RptOption { Option = "Date",                   Value = "2",Checked = 0 },
                                           new RptOption { Option = "Customer",                   Value = "3",Checked = 0 },
                                           new RptOption { Option = "MCat",                   Value = "4" ,Checked = 0} } }
                    });
                    break;
                // Two unlabelled groups: order by quantity (1) or value (0), and grouping coded 1
                // to 3 like the Top N purchase report.
                case Top_N_Sales_Analysis_Report:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Name="OPT_REPMODE",ParamName = "OPT_REPMODE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "OrderByQty",                   Value = "1" ,Checked = 1},
                                           new RptOption { Option = "OrderByValue",                   Value = "0" ,Checked = 0} } },
                        new ReportOptions { Name="OPT_FLAG",ParamName = "OPT_FLAG", OptionValue = "",Options = new ObservableCollection<RptOption>() {
                                           new RptOption { Option = "ItemWise",                   Value = "1",Checked = 1  },
                                           new RptOption { Option = "MGroupWise",                   Value = "2",Checked = 0 },
                                           new RptOption { Option = "SupplierWise",                   Value = "3",Checked = 0 }} }
                    });
                    break;
                // Three stock position reports share four groups. OPT_WISE sends Mgroup and Item
                // as their option text but MCat as ITEMCATEGORY, and OPT_FIFO defaults to
                // LatestMRP (0).
                case StockPosition:
                case StockPositionBatchReport:
                case ("Consolidated Stock Position"):
                    lstOpts.AddRange(new List<ReportOptions>() {
                    new ReportOptions { Name = "OPT_WISE",ParamName = "OPT_WISE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Mgroup",Value = "Mgroup",Checked = 0 },
                                           new RptOption { Option = "Item",Value = "Item",Checked = 1 },
                                           new RptOption { Option = "MCat",Value = "ITEMCATEGORY" ,Checked = 0} } },
                    new ReportOptions { Name = "OPT_RepMode",ParamName = "OPT_RepMode", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "All",Value = "0",Checked = 1 },
                                           new RptOption { Option = "NonZero",Value = "1",Checked = 0 },
                                           new RptOption { Option = "NegativeOnly",Value = "2",Checked = 0 },
                                           new RptOption { Option = "ZeroOnly",Value = "3",Checked = 0 } } },
                    new ReportOptions { Name = "OPT_TREE",ParamName = "OPT_TREE", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "NonTree",Value = "0",Checked = 1 },
                                           new RptOption { Option = "Tree",Value = "1",Checked = 0 } } },
                   new ReportOptions { Name = "OPT_FIFO",ParamName = "OPT_FIFO", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "LatestMRP",Value = "0",Checked = 1 },
                                           new RptOption { Option = "FIFO",Value = "1",Checked = 0 } } }
                });
                    break;
                // The direction values TR% and TO% carry the percent sign as part of the string,
                // and the default is BranchTransferOut. The summary group here defaults to Detail
                // (0).
                case BranchTransferReport:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Name = "OPT_BRANCHINOUT",ParamName = "OPT_BRANCHINOUT", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "BranchTransferIn",Value = "TR%",Checked = 0 },
                                           new RptOption { Option = "BranchTransferOut",Value = "TO%",Checked = 1 } } },
                        new ReportOptions { Name = "OPT_SHOWSUMMARY_REPORT",ParamName = "OPT_SHOWSUMMARY_REPORT", OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Summary",Value = "1",Checked = 0 },
                                           new RptOption { Option = "Detail",Value = "0",Checked = 1 } } }

                    });
                    break;
                // Matched on the literal name. The All value is a lone percent sign; the other
                // values are upper-case words.
                case "KOT Register Report":
                    lstOpts.AddRange(new List<ReportOptions>() {
                       new ReportOptions{ Name="OPT_REPTYPE",ParamName = "OPT_REPTYPE",OptionValue = "",
                           Options = new ObservableCollection<RptOption>()
                           {
                               new RptOption{ Option = "All",Value = "%",Checked = 1 },
                               new RptOption{ Option = "Billed",Value = "BILLED",Checked = 0 },
                               new RptOption{ Option = "NonBilled",Value = "ACTIVE",Checked = 0 },
                               new RptOption{ Option = "Cancelled",Value = "CANCEL",Checked = 0 },
                               new RptOption{ Option = "Tranferred",Value = "TRANSFER",Checked = 0 },
                               new RptOption{ Option = "Merged",Value = "MERGE",Checked = 0 },
                               new RptOption{ Option = "Split",Value = "SPLIT",Checked = 0 }
                           }
                       }
                    });
                    break;
                // Hotel reports use text codes: BR or CR for booking or check-in, S or CW for
                // summary or detail, and DAILY or MONTHLY for the period.
                case HotelRegisterReport:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Name = "OPT_FLAG",ParamName="OPT_FLAG",OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Booking",Value = "BR",Checked = 1 },
                                           new RptOption { Option = "CheckIn",Value = "CR",Checked = 0 } } }
                    });
                    break;
                case HotelOccupencyReport:
                    lstOpts.AddRange(new List<ReportOptions>() {
                        new ReportOptions { Name = "OPT_FLAG",ParamName="OPT_FLAG",OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Summary",Value = "S",Checked = 1 },
                                           new RptOption { Option = "Detail",Value = "CW",Checked = 0 } } },
                        new ReportOptions { Name="OPT_PERIOD",ParamName="OPT_PERIOD",OptionValue = "",Options = new ObservableCollection<RptOption>()  {
                                           new RptOption { Option = "Daily",Value = "DAILY",Checked = 1 },
                                           new RptOption { Option = "Monthly",Value = "MONTHLY",Checked = 0 } } }
                    });
                    break;
                // Names without options give an empty string rather than "[]".
                default:
                    return "";
            }

            // Reached only by cases that break; the list is serialized with Json.NET default
            // settings.
            return JsonConvert.SerializeObject(lstOpts);
        }
        /// <summary>
        /// Builds per-report fixed parameters as a JSON array of ReportFixedParam PROPNAME/VALUE
        /// pairs; these tell apart reports that share one stored procedure. Unlisted names return
        /// an empty string. Example: Debtors_Report gives FX_DebtorOrCreditor = C and
        /// Creditors_Report gives V, and both run RSP_DEBTORSREPORT.
        /// </summary>
        private static string GetFixParamJson(string rptName)
        {
            List<ReportFixedParam> lstOpts = new List<ReportFixedParam>();
            switch (rptName)
            {
                case Debtors_Report:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_DebtorOrCreditor",VALUE="C" } });
                    return JsonConvert.SerializeObject(lstOpts);
                case Creditors_Report:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_DebtorOrCreditor",VALUE="V" } });
                    return JsonConvert.SerializeObject(lstOpts);
                // Opening and closing trial balance differ only by FX_ONLYOPENINGTRIAL, 1 or 0.
                case "Closing Trial Balance":
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_ONLYOPENINGTRIAL",VALUE="0" } });
                    return JsonConvert.SerializeObject(lstOpts);
                case "Opening Trial Balance":
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_ONLYOPENINGTRIAL" ,VALUE="1"} });
                    return JsonConvert.SerializeObject(lstOpts);
                // The purchase, debit note and purchase return books send FX_VOUCHER_TYPE as PI,
                // DN and PR.
                case PurchaseBook_Report:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_VOUCHER_TYPE",VALUE="PI" } });
                    return JsonConvert.SerializeObject(lstOpts);
                case DebitNoteBook_Report:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_VOUCHER_TYPE",VALUE="DN" } });
                    return JsonConvert.SerializeObject(lstOpts);
                case PurchaseReturnBook_Report:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_VOUCHER_TYPE",VALUE="PR" } });
                    return JsonConvert.SerializeObject(lstOpts);
                // Journal book sends FLAG = 3, a PROPNAME without the FX_ prefix.
                case Journal_Book:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FLAG",VALUE="3" } });
                    return JsonConvert.SerializeObject(lstOpts);
                // Party group ledger and consolidated party ledger set FX_ISPARYGROUPLEDGER to 1.
                // Their account counterparts share the same procedures but get no fixed parameter.
                case PartyGroupLedger:
                case ConsolidatedPartyLedger:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam { PROPNAME = "FX_ISPARYGROUPLEDGER", VALUE = "1" } });
                    return JsonConvert.SerializeObject(lstOpts);
                // The only report with two fixed pairs: VCHR = IS% and VCHR1 = X.
                case StockIssueRegisterReport:
                    lstOpts.AddRange(new List<ReportFixedParam>() { new ReportFixedParam {PROPNAME="VCHR",VALUE="IS%"},new ReportFixedParam { PROPNAME = "VCHR1", VALUE = "X" } });
                    return JsonConvert.SerializeObject(lstOpts);
                // No fixed parameters: an empty string, not "[]".
                default:
                    return "";
            }
        }
    }
}
