/*
 * Carries one product line as bindable properties: voucher and order numbers, item codes,
 * quantities in several forms, rates, amounts, dye figures, warehouse and descriptions. Each
 * setter stores its value and then raises a change notice under the property's own name, so views
 * bound to any field refresh on assignment. No property is computed from another. AMOUNT is not
 * derived from QUANTITY and RATE here, and the REAL, ALT and dye figures are each set on their own
 * by whoever fills the line.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;

namespace POS.Models
{
    public class OrderProd : BaseModel
    {
        /// <summary>
        /// A string, so leading zeros in a number are kept as given.
        /// </summary>
        private string _VCHRNO;

        public string VCHRNO
        {
            get { return _VCHRNO; }
            set { _VCHRNO = value; OnPropertyChanged("VCHRNO"); }
        }

        private string _CHALANNO;

        public string CHALANNO
        {
            get { return _CHALANNO; }
            set { _CHALANNO = value; OnPropertyChanged("CHALANNO");}
        }

        private string _DIVISION;

        public string DIVISION
        {
            get { return _DIVISION; }
            set { _DIVISION = value; OnPropertyChanged("DIVISION"); }
        }

        /// <summary>
        /// An int that starts at 0; nothing here numbers lines, so unassigned lines all share 0.
        /// </summary>
        private int _SNO;

        public int SNO
        {
            get { return _SNO; }
            set { _SNO = value; OnPropertyChanged("SNO");}
        }

        private string _MCODE;

        public string MCODE
        {
            get { return _MCODE; }
            set { _MCODE = value; OnPropertyChanged("MCODE");}
        }

        private string _COLORID;

        public string COLORID
        {
            get { return _COLORID; }
            set { _COLORID = value; OnPropertyChanged("COLORID");}
        }

        private string _TYPE;

        public string TYPE
        {
            get { return _TYPE; }
            set { _TYPE = value; OnPropertyChanged("TYPE");}
        }

        /// <summary>
        /// Paired with ALTUNIT below; both are free text, with no check that they differ.
        /// </summary>
        private string _UNIT;

        public string UNIT
        {
            get { return _UNIT; }
            set { _UNIT = value; OnPropertyChanged("UNIT");}
        }

        /// <summary>
        /// An int, unlike the decimal quantities, so it cannot hold a fractional value.
        /// </summary>
        private int _HANKS;

        public int HANKS
        {
            get { return _HANKS; }
            set { _HANKS = value; OnPropertyChanged("HANKS");}
        }

        /// <summary>
        /// A decimal keeps values such as 2.5 exactly; the setter accepts any value, zero and
        /// negative included.
        /// </summary>
        private decimal _QUANTITY;

        public decimal QUANTITY
        {
            get { return _QUANTITY; }
            set { _QUANTITY = value; OnPropertyChanged("QUANTITY");}
        }

        private decimal _RATE;

        public decimal RATE
        {
            get { return _RATE; }
            set { _RATE = value; OnPropertyChanged("RATE"); }
        }

        /// <summary>
        /// Stored, not computed: with QUANTITY 3 and RATE 10, AMOUNT stays at whatever was last
        /// assigned until a caller sets it.
        /// </summary>
        private decimal _AMOUNT;

        public decimal AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; OnPropertyChanged("AMOUNT"); }
        }

        /// <summary>
        /// A plain decimal figure with no rate or percentage behind it here; AMOUNT is not reduced
        /// by it.
        /// </summary>
        private decimal _DISCOUNT;

        public decimal DISCOUNT
        {
            get { return _DISCOUNT; }
            set { _DISCOUNT = value; OnPropertyChanged("DISCOUNT"); }
        }

        /// <summary>
        /// Like DISCOUNT, only stored; no tax is worked out from AMOUNT in this class.
        /// </summary>
        private decimal _VAT;

        public decimal VAT
        {
            get { return _VAT; }
            set { _VAT = value; OnPropertyChanged("VAT"); }
        }

        /// <summary>
        /// Kept separately from QUANTITY; setting one does not update the other.
        /// </summary>
        private decimal _REALQTY;

        public decimal REALQTY
        {
            get { return _REALQTY; }
            set { _REALQTY = value; OnPropertyChanged("REALQTY");}
        }

        private decimal _REALRATE;

        public decimal REALRATE
        {
            get { return _REALRATE; }
            set { _REALRATE = value; OnPropertyChanged("REALRATE"); }
        }

        /// <summary>
        /// Independent of REALQTY and ALTRATE; no conversion between units happens here.
        /// </summary>
        private decimal _ALTQTY;

        public decimal ALTQTY
        {
            get { return _ALTQTY; }
            set { _ALTQTY = value; OnPropertyChanged("ALTQTY"); }
        }

        private decimal _OPQTY;

        public decimal OPQTY
        {
            get { return _OPQTY; }
            set { _OPQTY = value; OnPropertyChanged("OPQTY"); }
        }

        /// <summary>
        /// A field apart from REALQTY, and likewise ALTQTY_IN apart from ALTQTY, each with its own
        /// change notice.
        /// </summary>
        private decimal _REALQTY_IN;

        public decimal REALQTY_IN
        {
            get { return _REALQTY_IN; }
            set { _REALQTY_IN = value; OnPropertyChanged("REALQTY_IN"); }
        }

        private decimal _ALTQTY_IN;

        public decimal ALTQTY_IN
        {
            get { return _ALTQTY_IN; }
            set { _ALTQTY_IN = value;OnPropertyChanged("ALTQTY_IN");}
        }

        private decimal _ALTRATE;

        public decimal ALTRATE
        {
            get { return _ALTRATE; }
            set { _ALTRATE = value; OnPropertyChanged("ALTRATE");}
        }

        private string _ALTUNIT;

        public string ALTUNIT
        {
            get { return _ALTUNIT; }
            set { _ALTUNIT = value; OnPropertyChanged("ALTUNIT");}
        }

        private string _WAREHOUSE;

        public string WAREHOUSE
        {
            get { return _WAREHOUSE; }
            set { _WAREHOUSE = value; OnPropertyChanged("WAREHOUSE"); }
        }

        /// <summary>
        /// Typed as a decimal, whereas the other reference numbers here are strings.
        /// </summary>
        private decimal _REFOPBILL;

        public decimal REFOPBILL
        {
            get { return _REFOPBILL; }
            set { _REFOPBILL = value; OnPropertyChanged("REFOPBILL"); }
        }

        private string _TRNAC;

        public string TRNAC
        {
            get { return _TRNAC; }
            set { _TRNAC = value; OnPropertyChanged("TRNAC"); }
        }

        /// <summary>
        /// Stored beside RATE, REALRATE and ALTRATE; no rate here is derived from another.
        /// </summary>
        private decimal _PRATE;

        public decimal PRATE
        {
            get { return _PRATE; }
            set { _PRATE = value; OnPropertyChanged("PRATE");}
        }

        private decimal _CRATE;

        public decimal CRATE
        {
            get { return _CRATE; }
            set { _CRATE = value;OnPropertyChanged("CRATE");}
        }

        private string _PREDCOLOR;

        public string PREDCOLOR
        {
            get { return _PREDCOLOR; }
            set { _PREDCOLOR = value; OnPropertyChanged("PREDCOLOR");}
        }

        /// <summary>
        /// Stored independently of ORGDYERATE and DYERATE_ACTUAL; none of the three is copied to
        /// another.
        /// </summary>
        private decimal _DYERATE;

        public decimal DYERATE
        {
            get { return _DYERATE; }
            set { _DYERATE = value; OnPropertyChanged("DYERATE");}
        }

        /// <summary>
        /// Stored as given; not recomputed when DYERATE or QUANTITY change.
        /// </summary>
        private decimal _DYEAMOUNT;

        public decimal DYEAMOUNT
        {
            get { return _DYEAMOUNT; }
            set { _DYEAMOUNT = value; OnPropertyChanged("DYEAMOUNT");}
        }

        /// <summary>
        /// WIP and FINISHEDITEM are plain strings; nothing here links them to MCODE.
        /// </summary>
        private string _WIP;

        public string WIP
        {
            get { return _WIP; }
            set { _WIP = value; OnPropertyChanged("WIP");}
        }

        private string _FINISHEDITEM;

        public string FINISHEDITEM
        {
            get { return _FINISHEDITEM; }
            set { _FINISHEDITEM = value;OnPropertyChanged("FINISHEDITEM");}
        }

        private decimal _ORGDYERATE;

        public decimal ORGDYERATE
        {
            get { return _ORGDYERATE; }
            set { _ORGDYERATE = value; OnPropertyChanged("ORGDYERATE");}
        }

        /// <summary>
        /// A single byte, so it ranges from 0 to 255; this class defines no named values for it.
        /// </summary>
        private Byte _FLG;

        public Byte FLG
        {
            get { return _FLG; }
            set { _FLG = value; OnPropertyChanged("FLG");}
        }

        /// <summary>
        /// Here the property is named ORDERNO, while Order_Main and Order_Detail expose their order
        /// number as ORDNO.
        /// </summary>
        private string _ORDERNO;

        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; OnPropertyChanged("ORDERNO"); }
        }

        private string _DPSNOS;

        public string DPSNOS
        {
            get { return _DPSNOS; }
            set { _DPSNOS = value;OnPropertyChanged("DPSNOS"); }
        }

        private decimal _DYERATE_ACTUAL;

        public decimal DYERATE_ACTUAL
        {
            get { return _DYERATE_ACTUAL; }
            set { _DYERATE_ACTUAL = value;OnPropertyChanged("DYERATE_ACTUAL");}
        }

        /// <summary>
        /// Stored apart from AMOUNT and DISCOUNT; the class adds nothing together.
        /// </summary>
        private decimal _DCHARGEAMNT;

        public decimal DCHARGEAMNT
        {
            get { return _DCHARGEAMNT; }
            set { _DCHARGEAMNT = value;OnPropertyChanged("DCHARGEAMNT");}
        }

        private string _DESIGNID;

        public string DESIGNID
        {
            get { return _DESIGNID; }
            set { _DESIGNID = value; OnPropertyChanged("DESIGNID"); }
        }

        /// <summary>
        /// Stored as a text identifier alongside DESIGNID and COLORID; none of them is validated
        /// here.
        /// </summary>
        private string _SIZEID;

        public string SIZEID
        {
            get { return _SIZEID; }
            set { _SIZEID = value; OnPropertyChanged("SIZEID"); }
        }

        /// <summary>
        /// The change notice uses the spelling PhiscalID, so bindings must match it exactly.
        /// </summary>
        private string _PhiscalID;

        public string PhiscalID
        {
            get { return _PhiscalID; }
            set { _PhiscalID = value; OnPropertyChanged("PhiscalID"); }
        }

        private string _BC;

        public string BC
        {
            get { return _BC; }
            set { _BC = value; OnPropertyChanged("BC"); }
        }

        private string _MENUCODE;

        public string MENUCODE
        {
            get { return _MENUCODE; }
            set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); }
        }

        private string _DESCA;

        public string DESCA
        {
            get { return _DESCA; }
            set { _DESCA = value; OnPropertyChanged("DESCA"); }
        }

        /// <summary>
        /// MGROUP and MCAT are plain strings set by whoever fills the line; no lookup against other
        /// models happens here.
        /// </summary>
        private string _MGROUP;

        public string MGROUP
        {
            get { return _MGROUP; }
            set { _MGROUP = value; OnPropertyChanged("MGROUP"); }
        }

        private string _MCAT;

        public string MCAT
        {
            get { return _MCAT; }
            set { _MCAT = value; OnPropertyChanged("MCAT"); }
        }

        /// <summary>
        /// A decimal set by the caller; it is not adjusted when QUANTITY changes.
        /// </summary>
        private decimal _STOCK;

        public decimal STOCK
        {
            get { return _STOCK; }
            set { _STOCK = value; OnPropertyChanged("STOCK"); }
        }

        /// <summary>
        /// Held as a string, not a DateTime, so no date parsing or formatting happens here; the
        /// text stays exactly as assigned.
        /// </summary>
        private string _LastPurchaseDate;

        public string LastPurchaseDate
        {
            get { return _LastPurchaseDate; }
            set { _LastPurchaseDate = value; OnPropertyChanged("LastPurchaseDate"); }
        }
    }
}
