/*
 * Keeps one member record as bindable properties: each private field is paired with a property
 * whose setter writes the field and then calls OnPropertyChanged with a literal name, so renaming
 * a property means renaming that string too. No setter derives or checks anything, so counts,
 * amounts and dates stay exactly as set. The one getter with logic is TrnUser, which falls back to
 * the current user's UNAME while its field is null, and yields null when GlobalClass.CurUser is
 * also null.
 */
using ImsPosLibraryCore.Helper;
using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of MEMBERSHIP: a loyalty member, the scheme and card, and how long it is valid; the
    /// family head counts (MALE..BABY, TOTAL), the temporary (T_) and permanent (P_) address, the
    /// dates (DOB, WAD the wedding anniversary, REG_DATE and DURATION in years), photo and location.
    /// </summary>
    public class TMember : BaseModel
    {
        /// <summary>
        /// Identity and card fields. MEMID, CNO and BARCODE are independent strings here, and
        /// nothing ties them together or checks them for duplicates.
        /// </summary>
        private string _MEMID, _FNAME, _MNAME, _LNAME, _T_STREET, _MOBILE, _SCHEMEID, _CNO, _PANNo;
        /// <summary>
        /// VALIDITY is nullable, so a member without an end date reads as null rather than as a
        /// default date.
        /// </summary>
        private DateTime? _VALIDITY;
        /// <summary>
        /// EDATE is not nullable; if it is never set it reads as DateTime.MinValue, which a caller
        /// cannot tell apart from that value stored on purpose.
        /// </summary>
        private DateTime _EDATE;
        /// <summary>
        /// Occupation, both addresses, contact, reference and account fields, plus _TrnUser, whose
        /// null matters because the TrnUser getter puts the logged-in user's name in its place.
        /// </summary>
        private string _OCP, _OFFICE, _DEG, _T_NP, _T_TOLE, _T_HOUSE, _T_WARD, _P_NP, _P_TOLE, _P_STREET, _P_HOUSE, _P_WARD, _TEL_O, _TEL_R, _EMAIL, _REFERENCEBY, _FAX, _POBOX, _POLICYNO, _BARCODE, _CSERIAL, _ACCOUNT, _LATITUDE, _LONGITUDE, _TrnUser;
        /// <summary>
        /// Head counts and SALESMANID are plain ints that start at 0; none of these setters refuses
        /// a negative number.
        /// </summary>
        private int _MALE, _FEMALE, _BOY, _GIRL, _BABY, _TOTAL, _SALESMANID;
        /// <summary>
        /// Byte flags that start at 0; the setters store any byte, so a value other than 0 or 1
        /// passes through unchanged.
        /// </summary>
        private byte _ISPOLICY, _ACTIVATE, _HASDEBITCARD;
        /// <summary>
        /// Decimal amounts that start at 0; DURATION is not converted to or from VALIDITY anywhere
        /// in this class.
        /// </summary>
        private decimal _DURATION, _CDAMNT, _CCAMNT, _CORDER, _SCOUNT;
        /// <summary>
        /// DOB and REG_DATE are not nullable and read as DateTime.MinValue until set, unlike WAD
        /// below, which stays null when there is no anniversary.
        /// </summary>
        private DateTime _DOB, _REG_DATE;
        private DateTime? _WAD;
        /// <summary>
        /// The photo is held as raw bytes and is null when none is stored.
        /// </summary>
        private byte[] _PHOTO;

        public string MEMID { get { return _MEMID; } set { _MEMID = value; OnPropertyChanged("MEMID"); } }
        public string FNAME { get { return _FNAME; } set { _FNAME = value; OnPropertyChanged("FNAME"); } }
        public string MNAME { get { return _MNAME; } set { _MNAME = value; OnPropertyChanged("MNAME"); } }
        public string LNAME { get { return _LNAME; } set { _LNAME = value; OnPropertyChanged("LNAME"); } }
        public string T_STREET { get { return _T_STREET; } set { _T_STREET = value; OnPropertyChanged("T_STREET"); } }
        public string MOBILE { get { return _MOBILE; } set { _MOBILE = value; OnPropertyChanged("MOBILE"); } }
        public string SCHEMEID { get { return _SCHEMEID; } set { _SCHEMEID = value; OnPropertyChanged("SCHEMEID"); } }
        public string CNO { get { return _CNO; } set { _CNO = value; OnPropertyChanged("CNO"); } }
        public string PANNo { get { return _PANNo; } set { _PANNo = value; OnPropertyChanged("PANNo"); } }
        public DateTime? VALIDITY { get { return _VALIDITY; } set { _VALIDITY = value; OnPropertyChanged("VALIDITY"); } }
        public DateTime EDATE { get { return _EDATE; } set { _EDATE = value; OnPropertyChanged("EDATE"); } }
        public string OCP { get { return _OCP; } set { _OCP = value; OnPropertyChanged("OCP"); } }
        public string OFFICE { get { return _OFFICE; } set { _OFFICE = value; OnPropertyChanged("OFFICE"); } }
        public string DEG { get { return _DEG; } set { _DEG = value; OnPropertyChanged("DEG"); } }
        public string T_NP { get { return _T_NP; } set { _T_NP = value; OnPropertyChanged("T_NP"); } }
        public string T_TOLE { get { return _T_TOLE; } set { _T_TOLE = value; OnPropertyChanged("T_TOLE"); } }
        public string T_HOUSE { get { return _T_HOUSE; } set { _T_HOUSE = value; OnPropertyChanged("T_HOUSE"); } }
        public string T_WARD { get { return _T_WARD; } set { _T_WARD = value; OnPropertyChanged("T_WARD"); } }
        public string P_NP { get { return _P_NP; } set { _P_NP = value; OnPropertyChanged("P_NP"); } }
        public string P_TOLE { get { return _P_TOLE; } set { _P_TOLE = value; OnPropertyChanged("P_TOLE"); } }
        public string P_STREET { get { return _P_STREET; } set { _P_STREET = value; OnPropertyChanged("P_STREET"); } }
        public string P_HOUSE { get { return _P_HOUSE; } set { _P_HOUSE = value; OnPropertyChanged("P_HOUSE"); } }
        public string P_WARD { get { return _P_WARD; } set { _P_WARD = value; OnPropertyChanged("P_WARD"); } }
        public string TEL_O { get { return _TEL_O; } set { _TEL_O = value; OnPropertyChanged("TEL_O"); } }
        public string TEL_R { get { return _TEL_R; } set { _TEL_R = value; OnPropertyChanged("TEL_R"); } }
        public string EMAIL { get { return _EMAIL; } set { _EMAIL = value; OnPropertyChanged("EMAIL"); } }
        public string REFERENCEBY { get { return _REFERENCEBY; } set { _REFERENCEBY = value; OnPropertyChanged("REFERENCEBY"); } }
        public string FAX { get { return _FAX; } set { _FAX = value; OnPropertyChanged("FAX"); } }
        public string POBOX { get { return _POBOX; } set { _POBOX = value; OnPropertyChanged("POBOX"); } }
        public string POLICYNO { get { return _POLICYNO; } set { _POLICYNO = value; OnPropertyChanged("POLICYNO"); } }
        public string BARCODE { get { return _BARCODE; } set { _BARCODE = value; OnPropertyChanged("BARCODE"); } }
        public string CSERIAL { get { return _CSERIAL; } set { _CSERIAL = value; OnPropertyChanged("CSERIAL"); } }
        public string ACCOUNT { get { return _ACCOUNT; } set { _ACCOUNT = value; OnPropertyChanged("ACCOUNT"); } }
        public string LATITUDE { get { return _LATITUDE; } set { _LATITUDE = value; OnPropertyChanged("LATITUDE"); } }
        public string LONGITUDE { get { return _LONGITUDE; } set { _LONGITUDE = value; OnPropertyChanged("LONGITUDE"); } }
        /// <summary>The user who saved the member; the logged-in user unless set.</summary>
        public string TrnUser { get { return _TrnUser ?? GlobalClass.CurUser?.UNAME; } set { _TrnUser = value; OnPropertyChanged("TrnUser"); } }
        public int MALE { get { return _MALE; } set { _MALE = value; OnPropertyChanged("MALE"); } }
        public int FEMALE { get { return _FEMALE; } set { _FEMALE = value; OnPropertyChanged("FEMALE"); } }
        public int BOY { get { return _BOY; } set { _BOY = value; OnPropertyChanged("BOY"); } }
        public int GIRL { get { return _GIRL; } set { _GIRL = value; OnPropertyChanged("GIRL"); } }
        public int BABY { get { return _BABY; } set { _BABY = value; OnPropertyChanged("BABY"); } }
        /// <summary>
        /// TOTAL is stored as given and not summed from MALE, FEMALE, BOY, GIRL and BABY; with MALE
        /// set to 2 and FEMALE to 1, TOTAL still reads 0 until it is set to 3.
        /// </summary>
        public int TOTAL { get { return _TOTAL; } set { _TOTAL = value; OnPropertyChanged("TOTAL"); } }
        public int SALESMANID { get { return _SALESMANID; } set { _SALESMANID = value; OnPropertyChanged("SALESMANID"); } }
        public byte ISPOLICY { get { return _ISPOLICY; } set { _ISPOLICY = value; OnPropertyChanged("ISPOLICY"); } }
        public byte ACTIVATE { get { return _ACTIVATE; } set { _ACTIVATE = value; OnPropertyChanged("ACTIVATE"); } }
        public byte HASDEBITCARD { get { return _HASDEBITCARD; } set { _HASDEBITCARD = value; OnPropertyChanged("HASDEBITCARD"); } }
        /// <summary>
        /// DURATION is a decimal, so a fractional value such as 1.5 is kept as it is.
        /// </summary>
        public decimal DURATION { get { return _DURATION; } set { _DURATION = value; OnPropertyChanged("DURATION"); } }
        public decimal CDAMNT { get { return _CDAMNT; } set { _CDAMNT = value; OnPropertyChanged("CDAMNT"); } }
        public decimal CCAMNT { get { return _CCAMNT; } set { _CCAMNT = value; OnPropertyChanged("CCAMNT"); } }
        public decimal CORDER { get { return _CORDER; } set { _CORDER = value; OnPropertyChanged("CORDER"); } }
        public decimal SCOUNT { get { return _SCOUNT; } set { _SCOUNT = value; OnPropertyChanged("SCOUNT"); } }
        public DateTime DOB { get { return _DOB; } set { _DOB = value; OnPropertyChanged("DOB"); } }
        public DateTime REG_DATE { get { return _REG_DATE; } set { _REG_DATE = value; OnPropertyChanged("REG_DATE"); } }
        public DateTime? WAD { get { return _WAD; } set { _WAD = value; OnPropertyChanged("WAD"); } }
        /// <summary>
        /// The setter keeps the array it is given without copying it, so later writes into that
        /// array change PHOTO without raising OnPropertyChanged.
        /// </summary>
        public byte[] PHOTO { get { return _PHOTO; } set { _PHOTO = value; OnPropertyChanged("PHOTO"); } }
    }
}
