namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// An account as the ledger and party masters edit it: the RMD_ACLIST row with its bank,
    /// party and tree details. AccountType is the level-1 group the account falls under.
    /// </summary>
    public class Account : TAcList, IACCOUNT
    {
        private string _ACTYPE;
        public string ACTYPE { get { return _ACTYPE; } set { _ACTYPE = value; OnPropertyChanged("ACTYPE"); } }
        private string _PType;
        public string PType { get { return _PType; } set { _PType = value; OnPropertyChanged("PType"); } }
        private string _MCAT;
        public string MCAT { get { return _MCAT; } set { _MCAT = value; OnPropertyChanged("MCAT"); } }
        private string _MAPID;
        public string MAPID { get { return _MAPID; } set { _MAPID = value; OnPropertyChanged("MAPID"); } }
        private string _DIV;
        public string DIV { get { return _DIV; } set { _DIV = value; OnPropertyChanged("DIV"); } }
        // A new account starts active: a screen without an Active box (the new-account dialog) leaves it so.
        private byte _ISACTIVE = 1;
        public byte ISACTIVE { get { return _ISACTIVE; } set { _ISACTIVE = value; OnPropertyChanged("ISACTIVE"); } }
        private byte _IsBasicAc;
        public byte IsBasicAc { get { return _IsBasicAc; } set { _IsBasicAc = value; OnPropertyChanged("IsBasicAc"); } }
        private byte _BlockNegativeBalance;
        public byte BlockNegativeBalance { get { return _BlockNegativeBalance; } set { _BlockNegativeBalance = value; OnPropertyChanged("BlockNegativeBalance"); } }
        private int _SERIAL;
        public int SERIAL { get { return _SERIAL; } set { _SERIAL = value; OnPropertyChanged("SERIAL"); } }
        private int _AREA_ID;
        public int AREA_ID { get { return _AREA_ID; } set { _AREA_ID = value; OnPropertyChanged("AREA_ID"); } }
        private int _CATEGORY_ID;
        public int CATEGORY_ID { get { return _CATEGORY_ID; } set { _CATEGORY_ID = value; OnPropertyChanged("CATEGORY_ID"); } }
        private string _CONTRACTPRICEID;
        public string CONTRACTPRICEID { get { return _CONTRACTPRICEID; } set { _CONTRACTPRICEID = value; OnPropertyChanged("CONTRACTPRICEID"); } }
        private string _BANK;
        public string BANK { get { return _BANK; } set { _BANK = value; OnPropertyChanged("BANK"); } }
        private string _BANKID;
        public string BANKID { get { return _BANKID; } set { _BANKID = value; OnPropertyChanged("BANKID"); } }
        private string _BRANCH;
        public string BRANCH { get { return _BRANCH; } set { _BRANCH = value; OnPropertyChanged("BRANCH"); } }
        private string _ACCOUNTNUMBER;
        public string ACCOUNTNUMBER { get { return _ACCOUNTNUMBER; } set { _ACCOUNTNUMBER = value; OnPropertyChanged("ACCOUNTNUMBER"); } }
        private string _CrmCode;
        public string CrmCode { get { return _CrmCode; } set { _CrmCode = value; OnPropertyChanged("CrmCode"); } }
        private string _DDA_NO;
        public string DDA_NO { get { return _DDA_NO; } set { _DDA_NO = value; OnPropertyChanged("DDA_NO"); } }
        private string _NCDA_NO;
        public string NCDA_NO { get { return _NCDA_NO; } set { _NCDA_NO = value; OnPropertyChanged("NCDA_NO"); } }
        private int _LEADTIME;
        public int LEADTIME { get { return _LEADTIME; } set { _LEADTIME = value; OnPropertyChanged("LEADTIME"); } }
        private string _PHONE;
        public string PHONE { get { return _PHONE; } set { _PHONE = value; OnPropertyChanged("PHONE"); } }
        private string _EMAIL;
        public string EMAIL { get { return _EMAIL; } set { _EMAIL = value; OnPropertyChanged("EMAIL"); } }
        private string _FAX;
        public string FAX { get { return _FAX; } set { _FAX = value; OnPropertyChanged("FAX"); } }
        private decimal _CRLIMIT;
        public decimal CRLIMIT { get { return _CRLIMIT; } set { _CRLIMIT = value; OnPropertyChanged("CRLIMIT"); } }
        private Account _AccountType;
        public Account AccountType { get { return _AccountType; } set { _AccountType = value; OnPropertyChanged("AccountType"); } }

        /// <summary>The group the account is under; the same as PARENT.</summary>
        public new string ParentID
        {
            get { return PARENT; }
            set { PARENT = value; }
        }

        /// <summary>The group node the account hangs from in the tree.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public new Account Parent
        {
            get { return base.Parent as Account; }
            set { base.Parent = value; }
        }

        /// <summary>A copy of the account with the same values and place in the tree.</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>A row of TblBankList: a bank a party's payments go to.</summary>
        public class Bank
        {
            public string BANKID { get; set; }
            public string BANK { get; set; }
        }
    }
}
