using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of RMD_TRNPROD, the line of a voucher. Quantities come in pairs: AltQty and RealQty
    /// leave the stock, ALTQTY_IN and REALQTY_IN come in; the Alt figures count ALTUNIT and the
    /// Real ones the base UNIT (alternate quantity × CONFACTOR). Quantity is the base quantity the
    /// line moves and RATE the base-unit rate, so AMOUNT is ALTRATE × alternate quantity.
    /// The text fields the entry panel edits (AltQtyStr, ALTQTY_INSTR, ALTRATESTR) fill their
    /// numbers; left null (a line read back from JSON that was never typed) they leave them.
    /// IDIS holds the line discount as an amount ("10") or a percentage ("10%").
    /// </summary>
    public class TTrnProd : BaseModel
    {
        private string _VCHRNO;
        public string VCHRNO { get { return _VCHRNO; } set { _VCHRNO = value; OnPropertyChanged("VCHRNO"); } }
        private string _DIVISION;
        public string DIVISION { get { return _DIVISION; } set { _DIVISION = value; OnPropertyChanged("DIVISION"); } }
        private string _PhiscalID;
        public string PhiscalID { get { return _PhiscalID; } set { _PhiscalID = value; OnPropertyChanged("PhiscalID"); } }
        private int _SNO;
        public int SNO { get { return _SNO; } set { _SNO = value; OnPropertyChanged("SNO"); } }
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _MENUCODE;
        public string MENUCODE { get { return _MENUCODE; } set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); } }
        private string _ITEMDESC;
        public string ITEMDESC { get { return _ITEMDESC; } set { _ITEMDESC = value; OnPropertyChanged("ITEMDESC"); } }
        private string _DESCRIPTION;
        public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; OnPropertyChanged("DESCRIPTION"); } }
        private string _UNIT;
        public string UNIT { get { return _UNIT; } set { _UNIT = value; OnPropertyChanged("UNIT"); } }
        private string _ALTUNIT;
        public string ALTUNIT { get { return _ALTUNIT; } set { _ALTUNIT = value; OnPropertyChanged("ALTUNIT"); } }
        private string _BATCH;
        public string BATCH { get { return _BATCH; } set { _BATCH = value; OnPropertyChanged("BATCH"); } }
        private string _BC;
        public string BC { get { return _BC; } set { _BC = value; OnPropertyChanged("BC"); } }
        private string _WAREHOUSE;
        public string WAREHOUSE { get { return _WAREHOUSE; } set { _WAREHOUSE = value; OnPropertyChanged("WAREHOUSE"); } }
        private string _GENERIC;
        public string GENERIC { get { return _GENERIC; } set { _GENERIC = value; OnPropertyChanged("GENERIC"); } }
        private string _REMARKS;
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; OnPropertyChanged("REMARKS"); } }
        private string _INVOICENO;
        public string INVOICENO { get { return _INVOICENO; } set { _INVOICENO = value; OnPropertyChanged("INVOICENO"); } }
        private string _ISSUENO;
        public string ISSUENO { get { return _ISSUENO; } set { _ISSUENO = value; OnPropertyChanged("ISSUENO"); } }
        private string _TRNAC;
        public string TRNAC { get { return _TRNAC; } set { _TRNAC = value; OnPropertyChanged("TRNAC"); } }
        private string _COSTCENTER;
        public string COSTCENTER { get { return _COSTCENTER; } set { _COSTCENTER = value; OnPropertyChanged("COSTCENTER"); } }
        private VoucherTypeEnum _VoucherType;
        public VoucherTypeEnum VoucherType { get { return _VoucherType; } set { _VoucherType = value; OnPropertyChanged("VoucherType"); } }
        private decimal _Quantity;
        public decimal Quantity { get { return _Quantity; } set { _Quantity = value; OnPropertyChanged("Quantity"); } }
        private decimal _RealQty;
        public decimal RealQty { get { return _RealQty; } set { _RealQty = value; OnPropertyChanged("RealQty"); } }
        private decimal _REALQTY_IN;
        public decimal REALQTY_IN { get { return _REALQTY_IN; } set { _REALQTY_IN = value; OnPropertyChanged("REALQTY_IN"); } }
        private decimal _CONFACTOR;
        public decimal CONFACTOR { get { return _CONFACTOR; } set { _CONFACTOR = value; OnPropertyChanged("CONFACTOR"); } }
        private decimal _RATE;
        public decimal RATE { get { return _RATE; } set { _RATE = value; OnPropertyChanged("RATE"); } }
        private decimal _REALRATE;
        public decimal REALRATE { get { return _REALRATE; } set { _REALRATE = value; OnPropertyChanged("REALRATE"); } }
        private decimal _PRATE;
        public decimal PRATE { get { return _PRATE; } set { _PRATE = value; OnPropertyChanged("PRATE"); } }
        private decimal _CRATE;
        public decimal CRATE { get { return _CRATE; } set { _CRATE = value; OnPropertyChanged("CRATE"); } }
        private decimal _FRATE;
        public decimal FRATE { get { return _FRATE; } set { _FRATE = value; OnPropertyChanged("FRATE"); } }
        private decimal _SPRICE;
        public decimal SPRICE { get { return _SPRICE; } set { _SPRICE = value; OnPropertyChanged("SPRICE"); } }
        private decimal _AMOUNT;
        public decimal AMOUNT { get { return _AMOUNT; } set { _AMOUNT = value; OnPropertyChanged("AMOUNT"); } }
        private decimal _DISCOUNT;
        public decimal DISCOUNT { get { return _DISCOUNT; } set { _DISCOUNT = value; OnPropertyChanged("DISCOUNT"); } }
        private decimal _INDDISCOUNT;
        public decimal INDDISCOUNT { get { return _INDDISCOUNT; } set { _INDDISCOUNT = value; OnPropertyChanged("INDDISCOUNT"); } }
        private decimal _FLATDISCOUNT;
        public decimal FLATDISCOUNT { get { return _FLATDISCOUNT; } set { _FLATDISCOUNT = value; OnPropertyChanged("FLATDISCOUNT"); } }
        private decimal _TAXABLE;
        public decimal TAXABLE { get { return _TAXABLE; } set { _TAXABLE = value; OnPropertyChanged("TAXABLE"); } }
        private decimal _NONTAXABLE;
        public decimal NONTAXABLE { get { return _NONTAXABLE; } set { _NONTAXABLE = value; OnPropertyChanged("NONTAXABLE"); } }
        private decimal _NETAMOUNT;
        public decimal NETAMOUNT { get { return _NETAMOUNT; } set { _NETAMOUNT = value; OnPropertyChanged("NETAMOUNT"); } }
        private decimal _RATEDIS;
        public decimal RATEDIS { get { return _RATEDIS; } set { _RATEDIS = value; OnPropertyChanged("RATEDIS"); } }
        private decimal _EXRATE;
        public decimal EXRATE { get { return _EXRATE; } set { _EXRATE = value; OnPropertyChanged("EXRATE"); } }
        private decimal _LOYALTY;
        public decimal LOYALTY { get { return _LOYALTY; } set { _LOYALTY = value; OnPropertyChanged("LOYALTY"); } }
        private decimal _REFBILLQTY;
        public decimal REFBILLQTY { get { return _REFBILLQTY; } set { _REFBILLQTY = value; OnPropertyChanged("REFBILLQTY"); } }
        private decimal _MARGIN;
        public decimal MARGIN { get { return _MARGIN; } set { _MARGIN = value; OnPropertyChanged("MARGIN"); } }
        private byte _ISVAT;
        public byte ISVAT { get { return _ISVAT; } set { _ISVAT = value; OnPropertyChanged("ISVAT"); } }
        private byte _ISSERVICECHARGE;
        public byte ISSERVICECHARGE { get { return _ISSERVICECHARGE; } set { _ISSERVICECHARGE = value; OnPropertyChanged("ISSERVICECHARGE"); } }
        private byte _EXPORT;
        public byte EXPORT { get { return _EXPORT; } set { _EXPORT = value; OnPropertyChanged("EXPORT"); } }
        private byte _ADDTIONALROW;
        public byte ADDTIONALROW { get { return _ADDTIONALROW; } set { _ADDTIONALROW = value; OnPropertyChanged("ADDTIONALROW"); } }
        private byte _REFOPBILL;
        public byte REFOPBILL { get { return _REFOPBILL; } set { _REFOPBILL = value; OnPropertyChanged("REFOPBILL"); } }
        private DateTime? _EXPDATE;
        public DateTime? EXPDATE { get { return _EXPDATE; } set { _EXPDATE = value; OnPropertyChanged("EXPDATE"); } }
        private DateTime? _MFGDATE;
        public DateTime? MFGDATE { get { return _MFGDATE; } set { _MFGDATE = value; OnPropertyChanged("MFGDATE"); } }

        private decimal _AltQty;
        /// <summary>The outgoing quantity in ALTUNIT; a change works out AMOUNT again.</summary>
        public decimal AltQty
        {
            get { return _AltQty; }
            set { _AltQty = value; CalculateAmount(); OnPropertyChanged("AltQty"); }
        }

        private decimal _ALTQTY_IN;
        /// <summary>The incoming quantity in ALTUNIT; a change works out AMOUNT again.</summary>
        public decimal ALTQTY_IN
        {
            get { return _ALTQTY_IN; }
            set { _ALTQTY_IN = value; CalculateAmount(); OnPropertyChanged("ALTQTY_IN"); }
        }

        private decimal _ALTRATE;
        /// <summary>The rate of one ALTUNIT; a change works out AMOUNT again.</summary>
        public decimal ALTRATE
        {
            get { return _ALTRATE; }
            set { _ALTRATE = value; CalculateAmount(); OnPropertyChanged("ALTRATE"); }
        }

        private string _AltQtyStr;
        /// <summary>The typed outgoing quantity: sets AltQty, RealQty and Quantity.</summary>
        public string AltQtyStr
        {
            get { return _AltQtyStr; }
            set
            {
                _AltQtyStr = value;
                if (value != null)
                {
                    AltQty = GParse.ToDecimal(value);
                    Quantity = RealQty = AltQty * Factor;
                }
                OnPropertyChanged("AltQtyStr");
            }
        }

        private string _ALTQTY_INSTR;
        /// <summary>The typed incoming quantity: sets ALTQTY_IN, REALQTY_IN and Quantity.</summary>
        public string ALTQTY_INSTR
        {
            get { return _ALTQTY_INSTR; }
            set
            {
                _ALTQTY_INSTR = value;
                if (value != null)
                {
                    ALTQTY_IN = GParse.ToDecimal(value);
                    Quantity = REALQTY_IN = ALTQTY_IN * Factor;
                }
                OnPropertyChanged("ALTQTY_INSTR");
            }
        }

        private string _ALTRATESTR;
        /// <summary>The typed rate of one ALTUNIT: sets ALTRATE, and RATE and REALRATE per base unit.</summary>
        public string ALTRATESTR
        {
            get { return _ALTRATESTR; }
            set
            {
                _ALTRATESTR = value;
                if (value != null)
                {
                    ALTRATE = GParse.ToDecimal(value);
                    RATE = REALRATE = ALTRATE / Factor;
                }
                OnPropertyChanged("ALTRATESTR");
            }
        }

        private string _IDIS;
        /// <summary>The line discount as typed: an amount sets INDDISCOUNT, a percentage takes it of AMOUNT.</summary>
        public string IDIS
        {
            get { return _IDIS; }
            set
            {
                _IDIS = value;
                if (!string.IsNullOrWhiteSpace(value) && !value.Contains("%"))
                    INDDISCOUNT = GParse.ToDecimal(value);
                CalculateNet();
                OnPropertyChanged("IDIS");
            }
        }

        /// <summary>The service charge on the line, worked out with its net.</summary>
        internal decimal ServiceChargeAmount { get; private set; }

        /// <summary>The VAT of the line, worked out with its net.</summary>
        public decimal VAT { get; private set; }

        /// <summary>CONFACTOR, or 1 while the line has no unit conversion.</summary>
        private decimal Factor
        {
            get { return CONFACTOR == 0 ? 1 : CONFACTOR; }
        }

        /// <summary>AMOUNT is ALTRATE × (ALTQTY_IN + AltQty) once the line has a rate.</summary>
        private void CalculateAmount()
        {
            if (ALTRATE == 0) return;
            AMOUNT = ALTRATE * (ALTQTY_IN + AltQty);
            CalculateNet();
        }

        /// <summary>
        /// Works out the line from AMOUNT: a percentage IDIS gives INDDISCOUNT, DISCOUNT adds the
        /// flat share, what is left is TAXABLE for a VAT line (ISVAT 1) and NONTAXABLE otherwise.
        /// A service-charge line adds the service charge rate on it, VAT is charged on both, and
        /// NETAMOUNT is the sum. For example AMOUNT 1000, IDIS "10%" and a VAT rate of 0.13 give
        /// TAXABLE 900, VAT 117 and NETAMOUNT 1017.
        /// </summary>
        internal void CalculateNet()
        {
            if (!string.IsNullOrWhiteSpace(IDIS) && IDIS.Contains("%"))
                INDDISCOUNT = AMOUNT * GParse.ToDecimal(IDIS.Replace("%", "")) / 100;
            DISCOUNT = INDDISCOUNT + FLATDISCOUNT;
            decimal net = AMOUNT - DISCOUNT;
            TAXABLE = ISVAT == 1 ? net : 0;
            NONTAXABLE = ISVAT == 1 ? 0 : net;
            ServiceChargeAmount = ISSERVICECHARGE == 1 && GlobalSetting.GblEnableServiceCharge == 1 ? net * GlobalSetting.ServiceTaxRate : 0;
            VAT = ISVAT == 1 ? (net + ServiceChargeAmount) * GlobalSetting.VATRate : 0;
            NETAMOUNT = net + ServiceChargeAmount + VAT;
        }
    }
}
