/*
 * Holds the header of a contract price: its name and type, the customer (CUSTID, CUSTNAME), a
 * DISCOUNTTYPE, approval and status codes, and a STARTDATE to ENDDATE span. It is keyed by CMID,
 * the same key name that ContractPrice rows carry. Every property writes its private backing field
 * and then calls OnPropertyChanged with its own name. None of them validates its input or relates
 * one field to another.
 */
using ImsPosLibraryCore.Helper;
using System;

namespace POS.Models
{
    public class ContractPriceMaster : BaseModel
    {
        #region Properties
        /// <summary>
        /// PRICENAME and CUSTNAME are stored exactly as given, and null and empty strings are
        /// accepted.
        /// </summary>
        public string PRICENAME
        {
            get { return _PRICENAME; }
            set
            {
                _PRICENAME = value;
                OnPropertyChanged("PRICENAME");
            }
        }
        public string CUSTNAME
        {
            get { return _CUSTNAME; }
            set
            {
                _CUSTNAME = value;
                OnPropertyChanged("CUSTNAME");
            }
        }
        public string CONTRACTPRICETYPE
        {
            get { return _CONTRACTPRICETYPE; }
            set
            {
                _CONTRACTPRICETYPE = value;
                OnPropertyChanged("CONTRACTPRICETYPE");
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
        /// <summary>
        /// ISAPPROVED and STATUS are plain ints; nothing here limits their range or ties them to
        /// each other.
        /// </summary>
        public int ISAPPROVED
        {
            get { return _ISAPPROVED; }
            set
            {
                _ISAPPROVED = value;
                OnPropertyChanged("ISAPPROVED");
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
        /// <summary>
        /// STARTDATE and ENDDATE are set independently, so this class does not keep STARTDATE
        /// before ENDDATE. An unset value stays at DateTime's default, which is DateTime.MinValue.
        /// </summary>
        public DateTime STARTDATE
        {
            get { return _STARTDATE; }
            set
            {
                _STARTDATE = value;
                OnPropertyChanged("STARTDATE");
            }
        }
        public DateTime ENDDATE
        {
            get { return _ENDDATE; }
            set
            {
                _ENDDATE = value;
                OnPropertyChanged("ENDDATE");
            }
        }
        public int STATUS
        {
            get { return _STATUS; }
            set
            {
                _STATUS = value;
                OnPropertyChanged("STATUS");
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
        /// <summary>
        /// STAMP is a float, as it is in ContractPrice; the setter stores the value as given and
        /// notifies under the name "STAMP".
        /// </summary>
        public float STAMP
        {
            get { return _STAMP; }
            set
            {
                _STAMP = value;
                OnPropertyChanged("STAMP");
            }
        }
        #endregion

        #region Fields
        int _CMID;
        string _PRICENAME;
        string _CUSTNAME;
        int _ISAPPROVED;
        string _DISCOUNTTYPE;
        DateTime _STARTDATE;
        DateTime _ENDDATE;
        int _STATUS;
        string _CUSTID;
        string _CONTRACTPRICETYPE;
        float _STAMP;
        #endregion
    }
}
