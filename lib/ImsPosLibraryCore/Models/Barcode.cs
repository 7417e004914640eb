/*
 * Holds one barcode row for binding: each setter stores its value and raises OnPropertyChanged
 * with the property's name. Plain codes (DIV, SUPCODE, MCODE) sit beside the objects and names
 * that go with them (Division, SupplierAccount, ItemMenucode, ItemName). The setters keep no link
 * between the two, so a caller that changes one must set the other itself.
 */
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.Generic;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of BARCODE: a barcode of an item in a unit with its selling rate, supplier, batch and
    /// expiry, the voucher that issued it (ISSUENO, EDATE, FYEAR) and its BCODEID, and the extra
    /// details (BCodeDetails) kept for it in BARCODE_DETAIL.
    /// </summary>
    public class Barcode : BaseModel
    {
        private string _BCODE;
        public string BCODE { get { return _BCODE; } set { _BCODE = value; OnPropertyChanged("BCODE"); } }
        private string _MCODE;
        public string MCODE { get { return _MCODE; } set { _MCODE = value; OnPropertyChanged("MCODE"); } }
        private string _UNIT;
        public string UNIT { get { return _UNIT; } set { _UNIT = value; OnPropertyChanged("UNIT"); } }
        /// <summary>
        /// SRATE is a double, unlike the decimal rates of AlternateUnit, so arithmetic that mixes
        /// it with them needs an explicit cast.
        /// </summary>
        private double _SRATE;
        public double SRATE { get { return _SRATE; } set { _SRATE = value; OnPropertyChanged("SRATE"); } }
        private string _SUPCODE;
        public string SUPCODE { get { return _SUPCODE; } set { _SUPCODE = value; OnPropertyChanged("SUPCODE"); } }
        private string _DIV;
        public string DIV { get { return _DIV; } set { _DIV = value; OnPropertyChanged("DIV"); } }
        private string _BATCHNO;
        public string BATCHNO { get { return _BATCHNO; } set { _BATCHNO = value; OnPropertyChanged("BATCHNO"); } }
        private string _INVNO;
        public string INVNO { get { return _INVNO; } set { _INVNO = value; OnPropertyChanged("INVNO"); } }
        /// <summary>
        /// EXPIRY and EDATE are nullable, so an unset date reads as null rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _EXPIRY;
        public DateTime? EXPIRY { get { return _EXPIRY; } set { _EXPIRY = value; OnPropertyChanged("EXPIRY"); } }
        private string _REMARKS;
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; OnPropertyChanged("REMARKS"); } }
        private string _ISSUENO;
        public string ISSUENO { get { return _ISSUENO; } set { _ISSUENO = value; OnPropertyChanged("ISSUENO"); } }
        private DateTime? _EDATE;
        public DateTime? EDATE { get { return _EDATE; } set { _EDATE = value; OnPropertyChanged("EDATE"); } }
        private string _FYEAR;
        public string FYEAR { get { return _FYEAR; } set { _FYEAR = value; OnPropertyChanged("FYEAR"); } }
        /// <summary>
        /// BCODEID starts null, which tells a barcode not yet given an id apart from one whose id
        /// is zero.
        /// </summary>
        private int? _BCODEID;
        public int? BCODEID { get { return _BCODEID; } set { _BCODEID = value; OnPropertyChanged("BCODEID"); } }
        /// <summary>
        /// BCodeDetails starts null rather than empty, so code that walks it must check for null
        /// first. Assigning a new list raises a change for the property, but adding to or removing
        /// from the list raises none from this class.
        /// </summary>
        private IList<BarcodeDetail> _BCodeDetails;
        public IList<BarcodeDetail> BCodeDetails { get { return _BCodeDetails; } set { _BCodeDetails = value; OnPropertyChanged("BCodeDetails"); } }
        private TDivision _Division;
        public TDivision Division { get { return _Division; } set { _Division = value; OnPropertyChanged("Division"); } }
        private TAcList _SupplierAccount;
        public TAcList SupplierAccount { get { return _SupplierAccount; } set { _SupplierAccount = value; OnPropertyChanged("SupplierAccount"); } }
        private string _ItemMenucode;
        public string ItemMenucode { get { return _ItemMenucode; } set { _ItemMenucode = value; OnPropertyChanged("ItemMenucode"); } }
        private string _ItemName;
        public string ItemName { get { return _ItemName; } set { _ItemName = value; OnPropertyChanged("ItemName"); } }
    }
}
