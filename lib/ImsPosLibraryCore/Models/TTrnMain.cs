/*
 * Holds the head of a voucher as bindable fields: each setter stores the value and then calls
 * OnPropertyChanged with the property's own name, so a bound screen sees every change. The class
 * does no work of its own. TrnMainBaseModel derives from it: its constructor fills the division,
 * fiscal year and voucher names, CalculateTotals writes the totals from the product lines, and
 * PrepareTranList reads the accounts, remarks and cost centre to build the account lines. TRNDATE
 * and EDATE start as the day the object is created and EXRATE starts at 1; every other field
 * starts at its type's default.
 */
using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of RMD_TRNMAIN, the head of a voucher: its number, date, parties, totals and state.
    /// TRNAC is the cash, bank or party account the bill is settled on, PARAC the party, RETTO the
    /// sales or purchase account; the database keeps the voucher type by its abbreviation
    /// (VoucherAbbName), VoucherType is the same as the enum.
    /// </summary>
    public class TTrnMain : BaseModel
    {
        /// <summary>
        /// PrepareTranList copies VCHRNO, DIVISION, PhiscalID, CHALANNO and VoucherType onto each
        /// account line and each of its sub-ledger lines, so set them before that call; a change
        /// made afterwards does not reach lines already stamped.
        /// </summary>
        private string _VCHRNO;
        public string VCHRNO { get { return _VCHRNO; } set { _VCHRNO = value; OnPropertyChanged("VCHRNO"); } }
        private string _CHALANNO;
        public string CHALANNO { get { return _CHALANNO; } set { _CHALANNO = value; OnPropertyChanged("CHALANNO"); } }
        /// <summary>
        /// The TrnMainBaseModel constructor that takes a voucher type sets this from
        /// GlobalClass.DIVISION; ExpandProdDetail passes it to the batch stock lookup.
        /// </summary>
        private string _DIVISION;
        public string DIVISION { get { return _DIVISION; } set { _DIVISION = value; OnPropertyChanged("DIVISION"); } }
        /// <summary>
        /// Null when GlobalClass.CurFiscalYear is null at construction, because the constructor
        /// reads it with the ?. operator.
        /// </summary>
        private string _PhiscalID;
        public string PhiscalID { get { return _PhiscalID; } set { _PhiscalID = value; OnPropertyChanged("PhiscalID"); } }
        private VoucherTypeEnum _VoucherType;
        public VoucherTypeEnum VoucherType { get { return _VoucherType; } set { _VoucherType = value; OnPropertyChanged("VoucherType"); } }
        /// <summary>
        /// SetDefaultVoucherName fills this from GlobalClass.GetVoucherDefaultPrefix.
        /// DefaultAccountOf calls the same function and switches on its codes (TI, SI, SR, PI and
        /// others) to choose a default account.
        /// </summary>
        private string _VoucherAbbName;
        public string VoucherAbbName { get { return _VoucherAbbName; } set { _VoucherAbbName = value; OnPropertyChanged("VoucherAbbName"); } }
        private string _VoucherPrefix;
        public string VoucherPrefix { get { return _VoucherPrefix; } set { _VoucherPrefix = value; OnPropertyChanged("VoucherPrefix"); } }
        /// <summary>
        /// DateTime.Today is the date part only (midnight), taken when the object is created and
        /// not when it is saved; EDATE works the same way.
        /// </summary>
        private DateTime _TRNDATE = DateTime.Today;
        public DateTime TRNDATE { get { return _TRNDATE; } set { _TRNDATE = value; OnPropertyChanged("TRNDATE"); } }
        private string _BSDATE;
        public string BSDATE { get { return _BSDATE; } set { _BSDATE = value; OnPropertyChanged("BSDATE"); } }
        private string _TRNTIME;
        public string TRNTIME { get { return _TRNTIME; } set { _TRNTIME = value; OnPropertyChanged("TRNTIME"); } }
        private DateTime? _TRN_DATE;
        public DateTime? TRN_DATE { get { return _TRN_DATE; } set { _TRN_DATE = value; OnPropertyChanged("TRN_DATE"); } }
        private string _BS_DATE;
        public string BS_DATE { get { return _BS_DATE; } set { _BS_DATE = value; OnPropertyChanged("BS_DATE"); } }
        private DateTime _EDATE = DateTime.Today;
        public DateTime EDATE { get { return _EDATE; } set { _EDATE = value; OnPropertyChanged("EDATE"); } }
        private string _TRNUSER;
        public string TRNUSER { get { return _TRNUSER; } set { _TRNUSER = value; OnPropertyChanged("TRNUSER"); } }
        private string _EditUser;
        public string EditUser { get { return _EditUser; } set { _EditUser = value; OnPropertyChanged("EditUser"); } }
        private string _TERMINAL;
        public string TERMINAL { get { return _TERMINAL; } set { _TERMINAL = value; OnPropertyChanged("TERMINAL"); } }
        /// <summary>
        /// BuildTranList uses TRNAC as the party account and falls back to PARAC only when TRNAC is
        /// null or empty. In "accountbase" mode TRNAC receives the balancing line. Any account line
        /// with no B_ACID whose A_ACID is not TRNAC gets TRNAC as its B_ACID.
        /// </summary>
        private string _TRNAC;
        public string TRNAC { get { return _TRNAC; } set { _TRNAC = value; OnPropertyChanged("TRNAC"); } }
        private string _PARAC;
        public string PARAC { get { return _PARAC; } set { _PARAC = value; OnPropertyChanged("PARAC"); } }
        /// <summary>
        /// This is the first choice of counter account in BuildTranList, ahead of BranchTransferAc,
        /// the type's default account and, for stock coming in, the purchase account. If the party
        /// or the counter account is still empty, BuildTranList throws InvalidOperationException.
        /// </summary>
        private string _RETTO;
        public string RETTO { get { return _RETTO; } set { _RETTO = value; OnPropertyChanged("RETTO"); } }
        private string _TRNMODE;
        public string TRNMODE { get { return _TRNMODE; } set { _TRNMODE = value; OnPropertyChanged("TRNMODE"); } }
        private string _BILLTO;
        public string BILLTO { get { return _BILLTO; } set { _BILLTO = value; OnPropertyChanged("BILLTO"); } }
        private string _BILLTOADD;
        public string BILLTOADD { get { return _BILLTOADD; } set { _BILLTOADD = value; OnPropertyChanged("BILLTOADD"); } }
        private string _BILLTOPAN;
        public string BILLTOPAN { get { return _BILLTOPAN; } set { _BILLTOPAN = value; OnPropertyChanged("BILLTOPAN"); } }
        private string _BILLTOTEL;
        public string BILLTOTEL { get { return _BILLTOTEL; } set { _BILLTOTEL = value; OnPropertyChanged("BILLTOTEL"); } }
        private string _REFBILL;
        public string REFBILL { get { return _REFBILL; } set { _REFBILL = value; OnPropertyChanged("REFBILL"); } }
        private string _REFORDBILL;
        public string REFORDBILL { get { return _REFORDBILL; } set { _REFORDBILL = value; OnPropertyChanged("REFORDBILL"); } }
        /// <summary>
        /// Every account line that AddTran creates takes this as its NARATION.
        /// </summary>
        private string _REMARKS;
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; OnPropertyChanged("REMARKS"); } }
        private string _ORDERS;
        public string ORDERS { get { return _ORDERS; } set { _ORDERS = value; OnPropertyChanged("ORDERS"); } }
        private string _CHEQUENO;
        public string CHEQUENO { get { return _CHEQUENO; } set { _CHEQUENO = value; OnPropertyChanged("CHEQUENO"); } }
        private DateTime? _CHEQUEDATE;
        public DateTime? CHEQUEDATE { get { return _CHEQUEDATE; } set { _CHEQUEDATE = value; OnPropertyChanged("CHEQUEDATE"); } }
        /// <summary>
        /// Copied onto account lines whose CostCenter is null or empty; a line that already has one
        /// keeps it.
        /// </summary>
        private string _COSTCENTER;
        public string COSTCENTER { get { return _COSTCENTER; } set { _COSTCENTER = value; OnPropertyChanged("COSTCENTER"); } }
        private string _MWAREHOUSE;
        public string MWAREHOUSE { get { return _MWAREHOUSE; } set { _MWAREHOUSE = value; OnPropertyChanged("MWAREHOUSE"); } }
        private string _SalesManID;
        public string SalesManID { get { return _SalesManID; } set { _SalesManID = value; OnPropertyChanged("SalesManID"); } }
        private string _PRESCRIBEBY;
        public string PRESCRIBEBY { get { return _PRESCRIBEBY; } set { _PRESCRIBEBY = value; OnPropertyChanged("PRESCRIBEBY"); } }
        private string _RECEIVEBY;
        public string RECEIVEBY { get { return _RECEIVEBY; } set { _RECEIVEBY = value; OnPropertyChanged("RECEIVEBY"); } }
        private string _CONFIRMEDBY;
        public string CONFIRMEDBY { get { return _CONFIRMEDBY; } set { _CONFIRMEDBY = value; OnPropertyChanged("CONFIRMEDBY"); } }
        private string _POSTUSER;
        public string POSTUSER { get { return _POSTUSER; } set { _POSTUSER = value; OnPropertyChanged("POSTUSER"); } }
        private string _FCurrency;
        public string FCurrency { get { return _FCurrency; } set { _FCurrency = value; OnPropertyChanged("FCurrency"); } }
        private string _guid;
        public string guid { get { return _guid; } set { _guid = value; OnPropertyChanged("guid"); } }
        /// <summary>
        /// CalculateTotals sets this to the sum of the lines' AMOUNT, before any discount. DCAMNT
        /// is the sum of their DISCOUNT, each line's own discount plus its flat share, and
        /// TOTALFLATDISCOUNT is the flat part alone.
        /// </summary>
        private decimal _TOTAMNT;
        public decimal TOTAMNT { get { return _TOTAMNT; } set { _TOTAMNT = value; OnPropertyChanged("TOTAMNT"); } }
        private decimal _DCAMNT;
        public decimal DCAMNT { get { return _DCAMNT; } set { _DCAMNT = value; OnPropertyChanged("DCAMNT"); } }
        /// <summary>
        /// Each line puts its net after discount into TAXABLE or NONTAXABLE according to ISVAT, so
        /// these two bill sums together equal TOTAMNT minus DCAMNT.
        /// </summary>
        private decimal _TAXABLE;
        public decimal TAXABLE { get { return _TAXABLE; } set { _TAXABLE = value; OnPropertyChanged("TAXABLE"); } }
        private decimal _NONTAXABLE;
        public decimal NONTAXABLE { get { return _NONTAXABLE; } set { _NONTAXABLE = value; OnPropertyChanged("NONTAXABLE"); } }
        /// <summary>
        /// The sum of the lines' VAT. A line's VAT is charged on its net plus its service charge,
        /// so this field includes VAT on STAX.
        /// </summary>
        private decimal _VATAMNT;
        public decimal VATAMNT { get { return _VATAMNT; } set { _VATAMNT = value; OnPropertyChanged("VATAMNT"); } }
        /// <summary>
        /// The sum of the lines' service charge. It is also exposed as ServiceCharge and as text
        /// formatted "#0.00" in ServiceChargeValue.
        /// </summary>
        private decimal _STAX;
        public decimal STAX { get { return _STAX; } set { _STAX = value; OnPropertyChanged("STAX"); } }
        /// <summary>
        /// With EnableRoundoff 1, a net of 1016.60 gives ROUNDOFF 0.40 and NETAMNT 1017, and a net
        /// of 1016.40 gives ROUNDOFF −0.40. A midpoint such as 1016.50 rounds away from zero, to
        /// 1017. With any other setting ROUNDOFF is 0.
        /// </summary>
        private decimal _ROUNDOFF;
        public decimal ROUNDOFF { get { return _ROUNDOFF; } set { _ROUNDOFF = value; OnPropertyChanged("ROUNDOFF"); } }
        /// <summary>
        /// BuildTranList posts this against the party: as a debit for a sale, or as a credit when
        /// stock comes in. A negative amount flips the side.
        /// </summary>
        private decimal _NETAMNT;
        public decimal NETAMNT { get { return _NETAMNT; } set { _NETAMNT = value; OnPropertyChanged("NETAMNT"); } }
        private decimal _TOTALFLATDISCOUNT;
        public decimal TOTALFLATDISCOUNT { get { return _TOTALFLATDISCOUNT; } set { _TOTALFLATDISCOUNT = value; OnPropertyChanged("TOTALFLATDISCOUNT"); } }
        private decimal _TENDER;
        public decimal TENDER { get { return _TENDER; } set { _TENDER = value; OnPropertyChanged("TENDER"); } }
        private decimal _CHANGE;
        public decimal CHANGE { get { return _CHANGE; } set { _CHANGE = value; OnPropertyChanged("CHANGE"); } }
        /// <summary>
        /// This starts at 1, while the EXRATE field of a TTrnProd line starts at 0.
        /// </summary>
        private decimal _EXRATE = 1;
        public decimal EXRATE { get { return _EXRATE; } set { _EXRATE = value; OnPropertyChanged("EXRATE"); } }
        private decimal _STAMP;
        public decimal STAMP { get { return _STAMP; } set { _STAMP = value; OnPropertyChanged("STAMP"); } }
        private byte _POST;
        public byte POST { get { return _POST; } set { _POST = value; OnPropertyChanged("POST"); } }
        private byte _STATUS;
        /// <summary>0 while the voucher is open: the order lists of the sales bill and the delivery list offer it.</summary>
        public byte STATUS { get { return _STATUS; } set { _STATUS = value; OnPropertyChanged("STATUS"); } }
        private byte _VATBILL;
        public byte VATBILL { get { return _VATBILL; } set { _VATBILL = value; OnPropertyChanged("VATBILL"); } }
        private byte _INDDIS;
        public byte INDDIS { get { return _INDDIS; } set { _INDDIS = value; OnPropertyChanged("INDDIS"); } }
        private byte _EXPORT;
        public byte EXPORT { get { return _EXPORT; } set { _EXPORT = value; OnPropertyChanged("EXPORT"); } }
        private byte _VMODE;
        public byte VMODE { get { return _VMODE; } set { _VMODE = value; OnPropertyChanged("VMODE"); } }
        private byte _IsOffline;
        public byte IsOffline { get { return _IsOffline; } set { _IsOffline = value; OnPropertyChanged("IsOffline"); } }
        private VoucherStatus _ReverseStatus;
        public VoucherStatus ReverseStatus { get { return _ReverseStatus; } set { _ReverseStatus = value; OnPropertyChanged("ReverseStatus"); } }
    }
}
