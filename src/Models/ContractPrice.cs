/*
 * Holds one item-level contract price row: item identity (ITEMCODE, ITEMNAME, MENUCODE), a
 * DISCOUNT and a FLATRATEDISCOUNT value with a DISCOUNTTYPE, and the CMID, CUSTID and STAMP names
 * it shares with ContractPriceMaster. Each property except MENUCODE writes its private backing
 * field and then calls the base class's OnPropertyChanged with its own name. The setters are
 * independent, so they can be called in any order. IsChecked starts true for every new instance.
 */
using ImsPosLibraryCore.Helper;

namespace POS.Models
{
    public class ContractPrice : BaseModel 
    {
        #region Properties
        public decimal DISCOUNT
        {
            get { return _DISCOUNT; }
            set
            {
                _DISCOUNT = value;
                // Setters call OnPropertyChanged on every assignment, even when the value is
                // unchanged. The string must match the property name exactly, because renaming the
                // property does not update the literal.
                OnPropertyChanged("DISCOUNT");
            }
        }
        /// <summary>
        /// MENUCODE is an auto-property and, unlike the other properties, makes no
        /// OnPropertyChanged call when set.
        /// </summary>
        public string MENUCODE { get; set; }
        public string ITEMCODE
        {
            get { return _ITEMCODE; }
            set
            {
                _ITEMCODE = value;
                OnPropertyChanged("ITEMCODE");
            }
        }
        public string ITEMNAME
        {
            get { return _ITEMNAME; }
            set
            {
                _ITEMNAME = value;
                OnPropertyChanged("ITEMNAME");
            }
        }        
        public int CID
        {
            get { return _CID; }
            set
            {
                _CID = value;
                OnPropertyChanged("CID");
            }
        }
        public decimal FLATRATEDISCOUNT
        {
            get { return _FLATRATEDISCOUNT; }
            set
            {
                _FLATRATEDISCOUNT = value;
                OnPropertyChanged("FLATRATEDISCOUNT");
            }
        }
        /// <summary>
        /// ISACTIVE is an int rather than a bool, and this class does not restrict which values it
        /// accepts.
        /// </summary>
        public int ISACTIVE
        {
            get { return _ISACTIVE; }
            set
            {
                _ISACTIVE = value;
                OnPropertyChanged("ISACTIVE");
            }
        }
        public string DISCOUNTTYPE
        {
            get { return _DISCOUNTTYPE; }
            set
            {
                _DISCOUNTTYPE = value;
                OnPropertyChanged("DISCOUNTTYPE");
            }
        }
        public int CMID
        {
            get { return _CMID; }
            set
            {
                _CMID = value;
                OnPropertyChanged("CMID");
            }
        }
        public string CUSTID
        {
            get { return _CUSTID; }
            set
            {
                _CUSTID = value;
                OnPropertyChanged("CUSTID");
            }
        }
        public float STAMP
        {
            get { return _STAMP; }
            set
            {
                _STAMP = value;
                OnPropertyChanged("STAMP");
            }
        }
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        #endregion

        #region Fields
        decimal _DISCOUNT;
        string _ITEMNAME;
        string _ITEMCODE;
        int _CID;
        decimal _FLATRATEDISCOUNT;
        int _ISACTIVE;
        string _DISCOUNTTYPE;
        int _CMID;
        string _CUSTID;
        float _STAMP;
        /// <summary>
        /// The backing field starts at true, so a row stays checked until IsChecked is set to
        /// false.
        /// </summary>
        bool _IsChecked = true;        
        #endregion


    }
}
