/*
 * Keeps one item or item group as bindable properties, each a private field paired with a property
 * whose setter writes the field and then calls OnPropertyChanged with the property name as a
 * literal. Nothing is computed or checked: rates, discounts, member scheme values and flags are
 * read and written exactly as stored, so any rule about them lives with the code that uses this
 * class.
 */
using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of MENUITEM: an item (TYPE "A") or an item group (TYPE "G") under its PARENT at
    /// depth LEVELS. RATE_A is the selling rate, RATE_B the wholesale
    /// rate and PRATE_A the purchase rate, all without VAT; VAT is 1 for an item that bears VAT.
    /// </summary>
    public class TMenuitem : BaseModel
    {
        /// <summary>
        /// MCODE is the code other models refer to: TBatch, TBarcode and a TDiscount_Rate's Mcode
        /// carry the same kind of code, and a TCounterProduct's PRODUCT holds one.
        /// </summary>
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _MENUCODE;
        public string MENUCODE { get { return _MENUCODE; } set { _MENUCODE = value; OnPropertyChanged("MENUCODE"); } }
        private string _DESCA;
        public string DESCA { get { return _DESCA; } set { _DESCA = value; OnPropertyChanged("DESCA"); } }
        private string _DESCB;
        public string DESCB { get { return _DESCB; } set { _DESCB = value; OnPropertyChanged("DESCB"); } }
        private string _BARCODE;
        public string BARCODE { get { return _BARCODE; } set { _BARCODE = value; OnPropertyChanged("BARCODE"); } }
        /// <summary>
        /// BASEUNIT is the unit that TBatch prices are per; this class does not convert other units
        /// to it.
        /// </summary>
        private string _BASEUNIT;
        public string BASEUNIT { get { return _BASEUNIT; } set { _BASEUNIT = value; OnPropertyChanged("BASEUNIT"); } }
        /// <summary>
        /// MCAT and MCAT1 are independent strings; nothing here keeps them consistent with each
        /// other or with TCategory rows.
        /// </summary>
        private string _MCAT;
        public string MCAT { get { return _MCAT; } set { _MCAT = value; OnPropertyChanged("MCAT"); } }
        private string _MCAT1;
        public string MCAT1 { get { return _MCAT1; } set { _MCAT1 = value; OnPropertyChanged("MCAT1"); } }
        private string _MGROUP;
        public string MGROUP { get { return _MGROUP; } set { _MGROUP = value; OnPropertyChanged("MGROUP"); } }
        /// <summary>
        /// PARENT and PATH are stored separately, so changing PARENT does not rewrite PATH or
        /// LEVELS; moving an item under another group means setting all three.
        /// </summary>
        private string _PARENT;
        public string PARENT { get { return _PARENT; } set { _PARENT = value; OnPropertyChanged("PARENT"); } }
        private string _PATH;
        public string PATH { get { return _PATH; } set { _PATH = value; OnPropertyChanged("PATH"); } }
        private string _TYPE;
        public string TYPE { get { return _TYPE; } set { _TYPE = value; OnPropertyChanged("TYPE"); } }
        private int _LEVELS;
        public int LEVELS { get { return _LEVELS; } set { _LEVELS = value; OnPropertyChanged("LEVELS"); } }
        private int _PTYPE;
        public int PTYPE { get { return _PTYPE; } set { _PTYPE = value; OnPropertyChanged("PTYPE"); } }
        /// <summary>
        /// VAT is only a byte flag, so the RATE_A, RATE_B and PRATE_A values below stay VAT-free;
        /// this class holds no VAT-inclusive price.
        /// </summary>
        private byte _VAT;
        public byte VAT { get { return _VAT; } set { _VAT = value; OnPropertyChanged("VAT"); } }
        private decimal _FCODE;
        public decimal FCODE { get { return _FCODE; } set { _FCODE = value; OnPropertyChanged("FCODE"); } }
        private decimal _CRATE;
        public decimal CRATE { get { return _CRATE; } set { _CRATE = value; OnPropertyChanged("CRATE"); } }
        private decimal _PRATE_A;
        public decimal PRATE_A { get { return _PRATE_A; } set { _PRATE_A = value; OnPropertyChanged("PRATE_A"); } }
        /// <summary>
        /// RATE_A, RATE_B and RATE_C are independent; setting one never changes the others, so
        /// changing the selling rate leaves the wholesale rate as it was.
        /// </summary>
        private decimal _RATE_A;
        public decimal RATE_A { get { return _RATE_A; } set { _RATE_A = value; OnPropertyChanged("RATE_A"); } }
        private decimal _RATE_B;
        public decimal RATE_B { get { return _RATE_B; } set { _RATE_B = value; OnPropertyChanged("RATE_B"); } }
        private decimal _RATE_C;
        public decimal RATE_C { get { return _RATE_C; } set { _RATE_C = value; OnPropertyChanged("RATE_C"); } }
        private decimal _RECRATE;
        public decimal RECRATE { get { return _RECRATE; } set { _RECRATE = value; OnPropertyChanged("RECRATE"); } }
        private decimal _RECWRATE;
        public decimal RECWRATE { get { return _RECWRATE; } set { _RECWRATE = value; OnPropertyChanged("RECWRATE"); } }
        /// <summary>
        /// DISRATE, DISAMOUNT and DISMODE are stored side by side with no rule between them here,
        /// so both amounts can be non-zero at once.
        /// </summary>
        private decimal _DISRATE;
        public decimal DISRATE { get { return _DISRATE; } set { _DISRATE = value; OnPropertyChanged("DISRATE"); } }
        private decimal _DISAMOUNT;
        public decimal DISAMOUNT { get { return _DISAMOUNT; } set { _DISAMOUNT = value; OnPropertyChanged("DISAMOUNT"); } }
        private string _DISMODE;
        public string DISMODE { get { return _DISMODE; } set { _DISMODE = value; OnPropertyChanged("DISMODE"); } }
        /// <summary>
        /// SCHEME_A to SCHEME_E are the five columns a member scheme's SchemeType can name, as
        /// "Scheme_A" in TDiscount_Rate; each starts at 0.
        /// </summary>
        private decimal _SCHEME_A;
        public decimal SCHEME_A { get { return _SCHEME_A; } set { _SCHEME_A = value; OnPropertyChanged("SCHEME_A"); } }
        private decimal _SCHEME_B;
        public decimal SCHEME_B { get { return _SCHEME_B; } set { _SCHEME_B = value; OnPropertyChanged("SCHEME_B"); } }
        private decimal _SCHEME_C;
        public decimal SCHEME_C { get { return _SCHEME_C; } set { _SCHEME_C = value; OnPropertyChanged("SCHEME_C"); } }
        private decimal _SCHEME_D;
        public decimal SCHEME_D { get { return _SCHEME_D; } set { _SCHEME_D = value; OnPropertyChanged("SCHEME_D"); } }
        private decimal _SCHEME_E;
        public decimal SCHEME_E { get { return _SCHEME_E; } set { _SCHEME_E = value; OnPropertyChanged("SCHEME_E"); } }
        /// <summary>
        /// HASBATCH, HASSERVICECHARGE and ISBARITEM are byte flags stored as given, and each is 0
        /// until set.
        /// </summary>
        private byte _HASBATCH;
        public byte HASBATCH { get { return _HASBATCH; } set { _HASBATCH = value; OnPropertyChanged("HASBATCH"); } }
        private byte _HASSERVICECHARGE;
        public byte HASSERVICECHARGE { get { return _HASSERVICECHARGE; } set { _HASSERVICECHARGE = value; OnPropertyChanged("HASSERVICECHARGE"); } }
        private byte _ISBARITEM;
        public byte ISBARITEM { get { return _ISBARITEM; } set { _ISBARITEM = value; OnPropertyChanged("ISBARITEM"); } }
        private string _BRAND;
        public string BRAND { get { return _BRAND; } set { _BRAND = value; OnPropertyChanged("BRAND"); } }
        private string _MODEL;
        public string MODEL { get { return _MODEL; } set { _MODEL = value; OnPropertyChanged("MODEL"); } }
        private string _SUPCODE;
        public string SUPCODE { get { return _SUPCODE; } set { _SUPCODE = value; OnPropertyChanged("SUPCODE"); } }
        /// <summary>
        /// CRDATE is not nullable, so an item built without it reads as DateTime.MinValue.
        /// </summary>
        private DateTime _CRDATE;
        public DateTime CRDATE { get { return _CRDATE; } set { _CRDATE = value; OnPropertyChanged("CRDATE"); } }
    }
}
