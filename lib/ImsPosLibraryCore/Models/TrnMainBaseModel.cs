using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// The voucher a screen edits: the RMD_TRNMAIN head with its product lines (ProdList), its
    /// account lines (TrntranList) and the lists saved beside them, and the work on them: line
    /// numbers, the bill's totals, the flat discount spread over the lines, and the account lines
    /// an inventory voucher posts.
    /// </summary>
    public class TrnMainBaseModel : TTrnMain
    {
        public TrnMainBaseModel()
        {
        }

        /// <summary>
        /// A new voucher of a type in the current division and fiscal year. Its prefix is the
        /// series' prefix, else the prefix given, else the type's own abbreviation.
        /// </summary>
        public TrnMainBaseModel(VoucherTypeEnum voucherType, string voucherPrefix = "", VoucherSeries series = null)
        {
            VoucherType = voucherType;
            DIVISION = GlobalClass.DIVISION;
            PhiscalID = GlobalClass.CurFiscalYear?.PhiscalID;
            SetDefaultVoucherName(voucherType);
            VoucherPrefix = !string.IsNullOrEmpty(series?.Prefix) ? series.Prefix : !string.IsNullOrEmpty(voucherPrefix) ? voucherPrefix : VoucherAbbName;
        }

        private ObservableCollection<TrnProd> _ProdList = new ObservableCollection<TrnProd>();
        public ObservableCollection<TrnProd> ProdList { get { return _ProdList; } set { _ProdList = value; OnPropertyChanged("ProdList"); } }
        private ObservableCollection<TrnTran> _TrntranList = new ObservableCollection<TrnTran>();
        public ObservableCollection<TrnTran> TrntranList { get { return _TrntranList; } set { _TrntranList = value; OnPropertyChanged("TrntranList"); } }
        private ObservableCollection<TrnProd> _AdditionProdList;
        public ObservableCollection<TrnProd> AdditionProdList { get { return _AdditionProdList; } set { _AdditionProdList = value; OnPropertyChanged("AdditionProdList"); } }
        private ObservableCollection<TrnProd> _SummaryProdList;
        public ObservableCollection<TrnProd> SummaryProdList { get { return _SummaryProdList; } set { _SummaryProdList = value; OnPropertyChanged("SummaryProdList"); } }
        private ObservableCollection<TBillTender> _TenderList;
        public ObservableCollection<TBillTender> TenderList { get { return _TenderList; } set { _TenderList = value; OnPropertyChanged("TenderList"); } }
        private ObservableCollection<ImportDetailsItem> _ImportDetails;
        public ObservableCollection<ImportDetailsItem> ImportDetails { get { return _ImportDetails; } set { _ImportDetails = value; OnPropertyChanged("ImportDetails"); } }
        private List<Interest> _InterestCalculationList;
        public List<Interest> InterestCalculationList { get { return _InterestCalculationList; } set { _InterestCalculationList = value; OnPropertyChanged("InterestCalculationList"); } }
        private List<StockVariance> _StockAdjustmentProd;
        public List<StockVariance> StockAdjustmentProd { get { return _StockAdjustmentProd; } set { _StockAdjustmentProd = value; OnPropertyChanged("StockAdjustmentProd"); } }
        private object _RefDelList;
        public object RefDelList { get { return _RefDelList; } set { _RefDelList = value; OnPropertyChanged("RefDelList"); } }
        private ShippingAndLogistic _ShippingAndLogistic;
        public ShippingAndLogistic ShippingAndLogistic { get { return _ShippingAndLogistic; } set { _ShippingAndLogistic = value; OnPropertyChanged("ShippingAndLogistic"); } }
        private string _AdditionalCostJson;
        public string AdditionalCostJson { get { return _AdditionalCostJson; } set { _AdditionalCostJson = value; OnPropertyChanged("AdditionalCostJson"); } }
        private string _BranchTransferAc;
        public string BranchTransferAc { get { return _BranchTransferAc; } set { _BranchTransferAc = value; OnPropertyChanged("BranchTransferAc"); } }
        private string _browsedImage;
        public string browsedImage { get { return _browsedImage; } set { _browsedImage = value; OnPropertyChanged("browsedImage"); } }
        private string _Mode;
        public string Mode { get { return _Mode; } set { _Mode = value; OnPropertyChanged("Mode"); } }
        private string _VoucherName;
        public string VoucherName { get { return _VoucherName; } set { _VoucherName = value; OnPropertyChanged("VoucherName"); } }
        private string _VoucherSuffix;
        public string VoucherSuffix { get { return _VoucherSuffix; } set { _VoucherSuffix = value; OnPropertyChanged("VoucherSuffix"); } }
        private string _VoucherStatus;
        public string VoucherStatus { get { return _VoucherStatus; } set { _VoucherStatus = value; OnPropertyChanged("VoucherStatus"); } }
        private int _VoucherNumber;
        public int VoucherNumber { get { return _VoucherNumber; } set { _VoucherNumber = value; OnPropertyChanged("VoucherNumber"); } }
        private decimal _TotalQuantity;
        public decimal TotalQuantity { get { return _TotalQuantity; } set { _TotalQuantity = value; OnPropertyChanged("TotalQuantity"); } }
        private string _RoundOffValue;
        public string RoundOffValue { get { return _RoundOffValue; } set { _RoundOffValue = value; OnPropertyChanged("RoundOffValue"); } }
        private string _ServiceChargeValue;
        public string ServiceChargeValue { get { return _ServiceChargeValue; } set { _ServiceChargeValue = value; OnPropertyChanged("ServiceChargeValue"); } }
        private int _OverWriteIndDiscount = 1;
        public int OverWriteIndDiscount { get { return _OverWriteIndDiscount; } set { _OverWriteIndDiscount = value; OnPropertyChanged("OverWriteIndDiscount"); } }
        private bool _IsVATBill;
        public bool IsVATBill { get { return _IsVATBill; } set { _IsVATBill = value; OnPropertyChanged("IsVATBill"); } }
        private bool _IsWholesale;
        public bool IsWholesale { get { return _IsWholesale; } set { _IsWholesale = value; OnPropertyChanged("IsWholesale"); } }
        private bool _SaveUnitCost;
        public bool SaveUnitCost { get { return _SaveUnitCost; } set { _SaveUnitCost = value; OnPropertyChanged("SaveUnitCost"); } }
        private bool _CloseRefRequisition;
        public bool CloseRefRequisition { get { return _CloseRefRequisition; } set { _CloseRefRequisition = value; OnPropertyChanged("CloseRefRequisition"); } }

        /// <summary>The flat discount as a number, without a trailing "%".</summary>
        public decimal _FlatDiscountValueDecimal;

        private string _FlatDiscountValue;
        /// <summary>
        /// The flat discount of the bill as typed: an amount ("50") or a percentage ("5%") of the
        /// lines' amount after their own discounts. Setting it spreads it over the lines.
        /// </summary>
        public string FlatDiscountValue
        {
            get { return _FlatDiscountValue; }
            set
            {
                _FlatDiscountValue = value;
                _FlatDiscountValueDecimal = GParse.ToDecimal((value ?? "").Replace("%", ""));
                OnPropertyChanged("FlatDiscountValue");
                SetFlatDiscount();
            }
        }

        /// <summary>The service charge of the bill (STAX).</summary>
        public decimal ServiceCharge
        {
            get { return STAX; }
        }

        /// <summary>The serial number of a new line: one past the lines there are.</summary>
        public int GetSno()
        {
            return ProdList.Count + 1;
        }

        /// <summary>Drops every line and works the totals out again.</summary>
        public void ClearProdList()
        {
            ProdList.Clear();
            CalculateTotals();
        }

        /// <summary>
        /// Names the voucher after its type: VoucherAbbName is the type's abbreviation and
        /// VoucherName its words, e.g. "Tax Invoice" for TaxInvoice.
        /// </summary>
        public void SetDefaultVoucherName(VoucherTypeEnum voucherType)
        {
            VoucherAbbName = GlobalClass.GetVoucherDefaultPrefix(voucherType);
            VoucherName = Regex.Replace(voucherType.ToString().Replace("_", " "), "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>Works every line out from its amount and discounts, then the bill's totals.</summary>
        public void ReCalculateBill()
        {
            foreach (TrnProd prod in ProdList)
                prod.CalculateNet();
            CalculateTotals();
        }

        /// <summary>
        /// Adds the lines up into the bill: TOTAMNT, discounts, taxable and non-taxable parts, VAT,
        /// service charge, and NETAMNT rounded to a whole number when rounding is on (ROUNDOFF is
        /// the difference).
        /// </summary>
        public void CalculateTotals()
        {
            TOTAMNT = ProdList.Sum(x => x.AMOUNT);
            TotalQuantity = ProdList.Sum(x => x.Quantity);
            DCAMNT = ProdList.Sum(x => x.DISCOUNT);
            TOTALFLATDISCOUNT = ProdList.Sum(x => x.FLATDISCOUNT);
            TAXABLE = ProdList.Sum(x => x.TAXABLE);
            NONTAXABLE = ProdList.Sum(x => x.NONTAXABLE);
            STAX = ProdList.Sum(x => x.ServiceChargeAmount);
            VATAMNT = ProdList.Sum(x => x.VAT);
            decimal net = TAXABLE + NONTAXABLE + STAX + VATAMNT;
            ROUNDOFF = GlobalSetting.EnableRoundoff == 1 ? Math.Round(net, MidpointRounding.AwayFromZero) - net : 0;
            NETAMNT = net + ROUNDOFF;
            RoundOffValue = ROUNDOFF.ToString("#0.00");
            ServiceChargeValue = STAX.ToString("#0.00");
        }

        /// <summary>
        /// Spreads the flat discount over the lines in proportion to their amount after their own
        /// discounts. With OverWriteIndDiscount 1 a flat discount replaces the lines' own discounts.
        /// For example 30 over lines of 100 and 200 gives them 10 and 20.
        /// </summary>
        public void SetFlatDiscount()
        {
            bool percent = (FlatDiscountValue ?? "").Contains("%");
            if (_FlatDiscountValueDecimal > 0 && OverWriteIndDiscount == 1)
            {
                foreach (TrnProd prod in ProdList)
                {
                    prod.IDIS = null;
                    prod.INDDISCOUNT = 0;
                }
            }
            foreach (TrnProd prod in ProdList)
                prod.CalculateNet();
            decimal basis = ProdList.Sum(x => x.AMOUNT - x.INDDISCOUNT);
            decimal flat = percent ? basis * _FlatDiscountValueDecimal / 100 : _FlatDiscountValueDecimal;
            foreach (TrnProd prod in ProdList)
            {
                prod.FLATDISCOUNT = basis == 0 || flat <= 0 ? 0 : flat * (prod.AMOUNT - prod.INDDISCOUNT) / basis;
                prod.CalculateNet();
            }
            CalculateTotals();
        }

        /// <summary>
        /// Readies the account lines for saving. With mode "accountbase", or with no product lines,
        /// the lines the screen built are kept and stamped with the voucher's number, division,
        /// fiscal year, chalan and type; in mode "accountbase" the cash or bank account (TRNAC)
        /// takes what the lines leave unbalanced, e.g. a debit of 1000 against income credited
        /// 1000, and no line where they balance. Otherwise the lines are built from the bill: the party
        /// (TRNAC, else PARAC) against the sales or purchase account (RETTO, else the branch
        /// transfer account, else the voucher type's default account, else the purchase account
        /// for stock coming in), with VAT on the VAT account and the discount on the discount
        /// account; a bill that brings stock in is posted the other way round.
        /// </summary>
        public void PrepareTranList(string mode = "")
        {
            if (TrntranList == null)
                TrntranList = new ObservableCollection<TrnTran>();
            if (mode != "accountbase" && ProdList.Count > 0)
                BuildTranList();
            if (mode == "accountbase" && !string.IsNullOrEmpty(TRNAC))
                AddTran(TRNAC, null, TrntranList.Sum(x => x.CRAMNT) - TrntranList.Sum(x => x.DRAMNT), true);
            foreach (TrnTran tran in TrntranList)
            {
                tran.VCHRNO = VCHRNO;
                tran.DIVISION = DIVISION;
                tran.PhiscalID = PhiscalID;
                tran.CHALANNO = CHALANNO;
                tran.VoucherType = VoucherType;
                if (string.IsNullOrEmpty(tran.CostCenter))
                    tran.CostCenter = COSTCENTER;
                if (string.IsNullOrEmpty(tran.B_ACID) && tran.A_ACID != TRNAC)
                    tran.B_ACID = TRNAC;
                foreach (TSubLedgerTran sub in tran.SubledgerTranList ?? new ObservableCollection<TSubLedgerTran>())
                {
                    sub.VCHRNO = VCHRNO;
                    sub.DIVISION = DIVISION;
                    sub.PhiscalID = PhiscalID;
                    sub.CHALANNO = CHALANNO;
                    sub.VoucherType = VoucherType;
                }
            }
        }

        private void BuildTranList()
        {
            bool stockIn = ProdList.Sum(x => x.REALQTY_IN) > ProdList.Sum(x => x.RealQty);
            string party = string.IsNullOrEmpty(TRNAC) ? PARAC : TRNAC;
            string counter = new[] { RETTO, BranchTransferAc, DefaultAccountOf(VoucherType), stockIn ? GlobalSetting.PurchaseAc : null }.FirstOrDefault(x => !string.IsNullOrEmpty(x));
            if (string.IsNullOrEmpty(party) || string.IsNullOrEmpty(counter))
                throw new InvalidOperationException("The voucher's party or its sales/purchase account is not set.");
            TrntranList = new ObservableCollection<TrnTran>();
            // For a sale: the party and the discount are debited, sales (with service charge and
            // round-off) and VAT credited; both sides come to TOTAMNT + STAX + ROUNDOFF + VATAMNT.
            AddTran(party, counter, NETAMNT, !stockIn);
            AddTran(GlobalSetting.DiscountAc, counter, DCAMNT, !stockIn);
            AddTran(counter, party, TOTAMNT + STAX + ROUNDOFF, stockIn);
            AddTran(GlobalSetting.VATAc, party, VATAMNT, stockIn);
        }

        /// <summary>The accounts vouchers post to by default (LocalSettings.DefaultAccounts, which sets them).</summary>
        public static DefaultAccount DefaultAccounts { get; set; } = new DefaultAccount();

        /// <summary>
        /// The sales or purchase account a voucher type posts to where none is chosen, as
        /// SalesInvoiceViewModel.PrepareTranList names them: sales for a sale, sales return for a
        /// return or credit note, purchase for a purchase, purchase return for a return or debit note.
        /// </summary>
        private static string DefaultAccountOf(VoucherTypeEnum voucherType)
        {
            switch (GlobalClass.GetVoucherDefaultPrefix(voucherType))
            {
                case "TI": case "SI": case "SE": case "PF": return DefaultAccounts.SalesAc;
                case "SR": case "CN": return DefaultAccounts.SalesReturnAc;
                case "PI": return DefaultAccounts.PurchaseAc;
                case "PR": case "DN": return DefaultAccounts.PurchaseReturnAc;
                default: return null;
            }
        }

        private void AddTran(string account, string against, decimal amount, bool debit)
        {
            if (amount == 0) return;
            if (amount < 0)
            {
                amount = -amount;
                debit = !debit;
            }
            TrntranList.Add(new TrnTran
            {
                A_ACID = account,
                B_ACID = against,
                DRAMNT = debit ? amount : 0,
                CRAMNT = debit ? 0 : amount,
                NARATION = REMARKS,
                AccountItem = new TAcList { ACID = account }
            });
        }

        /// <summary>
        /// With batches kept automatically (batch mode 1), spreads each line without a batch over
        /// the batches in stock in its warehouse, the earliest expiry first. ProdList then holds
        /// the batch lines and SummaryProdList the lines as entered.
        /// </summary>
        public void ExpandProdDetail()
        {
            if (GlobalSetting.EnableBatch != 1 || GlobalSetting.BatchMode != 1) return;
            var stock = new TrnmainSaveAndLoad();
            SummaryProdList = ProdList;
            ProdList = new ObservableCollection<TrnProd>(SummaryProdList.SelectMany(prod => string.IsNullOrEmpty(prod.BATCH)
                ? Split(prod, stock.GetBatchStock(prod.MCODE, prod.WAREHOUSE, DIVISION, PhiscalID))
                : new[] { prod }));
            Renumber();
        }

        /// <summary>
        /// Spreads each returned line over the batches the referenced bill sold of the item
        /// (the bill's batch lines, a list of TrnProd), in the bill's order. ProdList then holds
        /// the batch lines and SummaryProdList the lines as entered.
        /// </summary>
        public void ExpandProdDetail_SalesReturn(object refBillLines)
        {
            var sold = (refBillLines as IEnumerable)?.OfType<TTrnProd>().ToList() ?? new List<TTrnProd>();
            SummaryProdList = ProdList;
            ProdList = new ObservableCollection<TrnProd>(SummaryProdList.SelectMany(prod =>
                Split(prod, sold.Where(x => x.MCODE == prod.MCODE && !string.IsNullOrEmpty(x.BATCH))
                    .Select(x => new TTrnProd { BATCH = x.BATCH, EXPDATE = x.EXPDATE, MFGDATE = x.MFGDATE, Quantity = x.RealQty + x.REALQTY_IN }))));
            Renumber();
        }

        /// <summary>
        /// Cuts a line into parts, one for each batch while quantity is left (a batch gives up to
        /// its Quantity, in base units); the quantities, amount and discounts are shared out by
        /// quantity. What no batch covers stays on a part without a batch.
        /// </summary>
        private static IEnumerable<TrnProd> Split(TrnProd prod, IEnumerable<TTrnProd> batches)
        {
            decimal left = prod.Quantity;
            var parts = new List<TrnProd>();
            foreach (TTrnProd batch in batches)
            {
                if (left <= 0) break;
                decimal take = Math.Min(left, batch.Quantity);
                if (take <= 0) continue;
                parts.Add(Part(prod, take, batch));
                left -= take;
            }
            if (parts.Count == 0) return new[] { prod };
            if (left > 0) parts.Add(Part(prod, left, new TTrnProd()));
            return parts;
        }

        private static TrnProd Part(TrnProd prod, decimal quantity, TTrnProd batch)
        {
            decimal share = prod.Quantity == 0 ? 0 : quantity / prod.Quantity;
            TrnProd part = (TrnProd)prod.Clone();
            part.BATCH = batch.BATCH;
            part.EXPDATE = batch.EXPDATE ?? prod.EXPDATE;
            part.MFGDATE = batch.MFGDATE ?? prod.MFGDATE;
            part.Quantity = quantity;
            part.RealQty = prod.RealQty * share;
            part.REALQTY_IN = prod.REALQTY_IN * share;
            part.AltQty = prod.AltQty * share;
            part.ALTQTY_IN = prod.ALTQTY_IN * share;
            part.AMOUNT = prod.AMOUNT * share;
            part.INDDISCOUNT = prod.INDDISCOUNT * share;
            part.FLATDISCOUNT = prod.FLATDISCOUNT * share;
            part.CalculateNet();
            return part;
        }

        private void Renumber()
        {
            int sno = 0;
            foreach (TrnProd prod in ProdList)
                prod.SNO = ++sno;
        }
    }
}
