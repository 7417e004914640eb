/*
 * Holds a member's registration, contact, scheme, card and loyalty point details for binding, and
 * validates required fields through IDataErrorInfo. Several properties expose a name that differs
 * from their backing field, for example MEMID over _MemberNo, T_STREET over _Address and CNO over
 * _CardNo. Each property raises its change notice under the property name, not the field name. The
 * indexer checks required fields one name at a time. The constructor starts MemberCollection empty
 * so it can hold other Member instances.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace POS.Models
{
    /// <summary>
    /// Derives from BaseViewModel, whereas the other models shown derive from BaseModel or
    /// TDivision; it notifies through the same OnPropertyChanged call.
    /// </summary>
    public class Member : BaseViewModel, IDataErrorInfo
    {
        private string _MemberNo;

        public string MEMID
        {
            get { return _MemberNo; }
            set { _MemberNo = value; OnPropertyChanged("MEMID"); }
        }
        /// <summary>
        /// Public, so code that writes this field directly skips the BARCODE setter and raises no
        /// change notice.
        /// </summary>
        public string _BARCODE;

        public string BARCODE
        {
            get { return _BARCODE; }
            set { _BARCODE = value; OnPropertyChanged("BARCODE"); }
        }
        /// <summary>
        /// A DateTime value, so an unset member holds DateTime.MinValue, not null.
        /// </summary>
        private DateTime _REG_DATE;

        public DateTime REG_DATE
        {
            get { return _REG_DATE; }
            set { _REG_DATE = value; OnPropertyChanged("REG_DATE"); }
        }
        
        private string _FName;

        public string FNAME
        {
            get { return _FName; }
            set { _FName = value; OnPropertyChanged("FNAME"); }
        }
        
        private string _MName;

        public string MNAME
        {
            get { return _MName; }
            set { _MName = value; OnPropertyChanged("MNAME"); }
        }

        private string _LName;

        public string LNAME
        {
            get { return _LName; }
            set { _LName = value; OnPropertyChanged("LNAME"); }
        }

        private string _MemberScheme;

        public string SCHEMEID
        {
            get { return _MemberScheme; }
            set { _MemberScheme = value; OnPropertyChanged("SCHEMEID"); }
        }

        private string _MobileNo;

        public string MOBILE
        {
            get { return _MobileNo; }
            set { _MobileNo = value; OnPropertyChanged("MOBILE"); }
        }
        
        /// <summary>
        /// Mixed-case name; its change notice string matches it exactly.
        /// </summary>
        private string _PANNo;

        public string PANNo
        {
            get { return _PANNo; }
            set { _PANNo = value; OnPropertyChanged("PANNo"); }
        }

        private string _Address;

        public string T_STREET
        {
            get { return _Address; }
            set { _Address = value; OnPropertyChanged("T_STREET"); }
        }

        private string _EMAIL;

        public string EMAIL
        {
            get { return _EMAIL; }
            set { _EMAIL = value; OnPropertyChanged("EMAIL"); }
        }
        private string _FAX;

        public string FAX
        {
            get { return _FAX; }
            set { _FAX = value; OnPropertyChanged("FAX"); }
        }
        
        private DateTime _EDATE;
        /// <summary>
        /// GetterSetter for EDATE
        /// </summary>
        public DateTime EDATE
        {
            get { return _EDATE; }
            set { _EDATE = value; OnPropertyChanged("EDATE"); }
        }


        /// <summary>
        /// Only stores what the caller assigns; nothing here compares EDATE to the current date.
        /// </summary>
        private Boolean _IsMemberExpired;

        /// <summary>
        /// GetterSetter for IsMemberExpired
        /// </summary>
        public Boolean IsMemberExpired
        {
            get { return _IsMemberExpired; }
            set { _IsMemberExpired = value; OnPropertyChanged("IsMemberExpired"); }
        }


        /// <summary>
        /// A double, so point totals can carry binary rounding; for example, 0.1 + 0.2 is held as
        /// 0.30000000000000004.
        /// </summary>
        private double _PointRemaining;

        /// <summary>
        /// GetterSetter for PointRemaining
        /// </summary>
        public double PointRemaining
        {
            get { return _PointRemaining; }
            set { _PointRemaining = value; OnPropertyChanged("PointRemaining"); }
        }

        private double _PointEarned;

        /// <summary>
        /// GetterSetter for PointEarned
        /// </summary>
        public double PointEarned
        {
            get { return _PointEarned; }
            set { _PointEarned = value; OnPropertyChanged("PointEarned"); }
        }

        private string _CardNo;

        public string CNO
        {
            get { return _CardNo; }
            set { _CardNo = value; OnPropertyChanged("CNO"); }
        }
        private string _ACCOUNT;

        public string ACCOUNT
        {
            get { return _ACCOUNT; }
            set { _ACCOUNT = value; OnPropertyChanged("ACCOUNT"); }
        }

        /// <summary>
        /// A list of Member inside a Member. Each Member gets its own empty collection from the
        /// constructor, so building a list of N members also creates N extra empty collections.
        /// </summary>
        private ObservableCollection<Member> _MemberCollection;

        /// <summary>
        /// GetterSetter for MemberCollection
        /// </summary>
        public ObservableCollection<Member> MemberCollection
        {
            get { return _MemberCollection; }
            set { _MemberCollection = value; OnPropertyChanged("MemberCollection"); }
        }

        #region IDataErrorInfo
        public string Error
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Only FNAME, LNAME, ADDRESS (or T_STREET) and MOBILE are checked; any other name returns an empty
        /// string and passes.
        /// </summary>
        public string this[string columnName]
        {
            get
            {

                string result = string.Empty;
                switch (columnName)
                {
                    // A value made only of spaces passes, since IsNullOrEmpty does not trim; the
                    // same holds for the other three checks.
                    case "FNAME":
                        if (string.IsNullOrEmpty(this.FNAME))
                            result = " First Name is required!";
                        break;
                    case "LNAME":
                        if (string.IsNullOrEmpty(this.LNAME))
                            result = "Last Name is required!";
                        break;
                    // The key ADDRESS is accepted as well as the bound property name T_STREET.
                    case "ADDRESS":
                    case "T_STREET":
                        if (string.IsNullOrEmpty(this.T_STREET))
                            result = "Address is required!";
                        break;
                    // Only presence is checked, so any non-empty text such as "abc" passes as a
                    // mobile number.
                    case "MOBILE":
                        if (string.IsNullOrEmpty(this.MOBILE))
                            result = "Mobile Number is required!";
                        break;
                }
                return result;
            }
        }

        #endregion

        /// <summary>
        /// Runs for every Member, including those placed in another member's MemberCollection, so
        /// each instance starts with a non-null collection.
        /// </summary>
        public Member()
        {
            MemberCollection = new ObservableCollection<Member>();
        }
    }
}
