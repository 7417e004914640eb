/*
 * Keeps an in-memory table of report parameter rows shared by the whole process, and offers one
 * database routine that rewrites print metadata for a named report. Each ReportDetail row ties a
 * report name to one SQL-style parameter name such as "@DATE1". The row also carries a SQL type
 * name, the name of a property to take a value from, a literal value and two byte flags. The
 * static constructor fills ReportDetailDataList once, before the class is first used; callers read
 * that list or filter it by REPORTNAME, and GetValue gives a row's value with a fallback for null.
 * RefreshReportDetailTable works apart from the list: it opens its own connection, updates the
 * REPORTDETAILS table and leaves the in-memory rows as they were.
 */
using System.Collections.ObjectModel;
using Dapper;
using ImsPosLibraryCore.Helper;

namespace POS.ViewModel
{
    /// <summary>
    /// One row per parameter per report. The class has only settable auto-properties and no
    /// instance constructor, so rows are built with object initializers. A property left out of an
    /// initializer keeps the CLR default: null for the strings and 0 for the two byte flags.
    /// Creating any ReportDetail instance also triggers the static constructor on first use, so the
    /// shared list gets built even when code only creates a single row and never touches the list.
    /// </summary>
    public class ReportDetail
    {
        /// <summary>
        /// Shared list, assigned only by InitializeReportDetailList during static construction; it
        /// is null until that finishes. It is a public, mutable static field, so any code can add,
        /// remove or edit rows, or assign a different collection, and every reader in the process
        /// sees the change. ObservableCollection raises CollectionChanged on adds, removes and
        /// moves, which UI bindings can observe. Assigning a new collection to the field raises no
        /// such event. Rows keep insertion order, and the collection accepts two rows with the same
        /// REPORTNAME and PARAMNAME, so a filter on report name returns every such row in the order
        /// it was added.
        /// </summary>
        public static ObservableCollection<ReportDetail> ReportDetailDataList;

        public string REPORTNAME { get; set; }
        public string PARAMNAME { get; set; }
        /// <summary>
        /// SQL type name held as free text, such as "datetime", "varchar", "tinyint" or "numeric",
        /// written in upper case on some rows and lower case on others. Nothing in this class
        /// parses, validates or maps it to a SqlDbType; it is carried only as data on the row.
        /// </summary>
        public string DATATYPE { get; set; }
        public string PROPNAME { get; set; }
        public string VALUE { get; set; }
        public byte HAS_DEFAULT { get; set; }
        /// <summary>
        /// Byte flag that is 0 on any row not setting it. It is 1 on selected rows of Account Group
        /// Ledger, Party Group Ledger, Accounts_Ledger, Party Ledger and Debtors Report, and on the
        /// Balance Sheet rows. On the rest, for example all Creditors Report rows, it is 0.
        /// RefreshReportDetailTable writes 1 into the database copy of this column for each
        /// parameter name it matches, whatever the seeded value was.
        /// </summary>
        public byte ISREPORTPARAMETER { get; set; }
        public string PRINTALTERNATEVALUE_QUERY { get; set; }
        public string PRINTLABEL { get; set; }

        /// <summary>
        /// Returns VALUE unless it is null, and DefaultValue otherwise, just like VALUE ??
        /// DefaultValue. Trace: a row with VALUE "%" returns "%". A row with VALUE "" returns ""
        /// even when called as GetValue("X"), because the fallback is reached only for null. A row
        /// whose VALUE was later set to null returns "X", or "" when no argument is passed. Every
        /// row seeded in this file assigns VALUE. The fallback is therefore reached only after some
        /// code sets VALUE to null, or for rows built elsewhere without it.
        /// </summary>
        public string GetValue(string DefaultValue = "")
        {
            // This is a plain null check, not string.IsNullOrEmpty or IsNullOrWhiteSpace. Empty
            // and all-space values count as set and are returned unchanged.
            if (this.VALUE != null)
            {
                // Returns the stored string itself; there is no trimming, parsing or type
                // conversion based on DATATYPE.
                return this.VALUE;
            }
            // Reached only when VALUE is null. If a caller passes null explicitly as DefaultValue,
            // the method returns null, so callers that need a non-null result should not pass null
            // here.
            return DefaultValue;
        }

        /// <summary>
        /// C# runs a static constructor once per application domain, before the first access to a
        /// static member or the first instance creation. The runtime blocks concurrent first
        /// accesses until it finishes, so no thread sees a half-built list. If it threw, every
        /// later use of ReportDetail would raise TypeInitializationException for the rest of the
        /// process. That is why the seeding it triggers consists only of plain assignments.
        /// </summary>
        static ReportDetail()
        {
            // Fills ReportDetailDataList. The field has no initializer, so it stays null until
            // this call returns. The whole table is built eagerly here, so the first touch of
            // ReportDetail creates every row, even when the caller only wanted a single new
            // ReportDetail() or a call to RefreshReportDetailTable.
            InitializeReportDetailList();
        }
        /// <summary>
        /// Builds a fresh collection and assigns it to the shared field, replacing whatever the
        /// field held before. It is private and, in this file, called only from the static
        /// constructor, so it runs once. Calling it again would discard rows that callers had added
        /// or edited. Bindings attached to the old collection would keep pointing at the old
        /// instance and would receive no change notification.
        /// </summary>
        private static void InitializeReportDetailList()
        {
            // The collection initializer calls Add once per element, in written order. Rows of a
            // report therefore appear in the order listed, and reports appear in region order. The
            // #region blocks only fold code in the editor and create no grouping at runtime. One
            // REPORTNAME can appear in more than one region, as "Party Group Ledger" does; its
            // rows then sit in separate runs of the list, and a name filter returns both. Partway
            // down, the separators switch from trailing commas to leading commas; both are the
            // same list syntax. When adding a row, set each property explicitly, because omitted
            // ones silently become null or 0.
            ReportDetailDataList = new ObservableCollection<ReportDetail>()
            {
                #region Account Group Ledger
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "From Date", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "To Date", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "%", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Division", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@PARENT", DATATYPE = "varchar", PROPNAME = "ACCOUNT", VALUE = "BS", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Parent", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@ACTYPE", DATATYPE = "varchar", PROPNAME = "ACTYPE", VALUE = "%", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Actype", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@SHOWINDETAIL", DATATYPE = "tinyint",  PROPNAME = "SHOWINDETAIL", VALUE = "0", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Show Detail", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Account Group Ledger", PARAMNAME = "@ISPARYGROUPLEDGER", DATATYPE = "tinyint", PROPNAME = "ISPARYGROUPLEDGER", VALUE = "0", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "", PRINTALTERNATEVALUE_QUERY = "" },
                #endregion

                #region Party Group Ledger
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "From Date", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "To Date", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "%", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Division", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@PARENT", DATATYPE = "varchar", PROPNAME = "ACCOUNT", VALUE = "BS", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Parent", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@ACTYPE", DATATYPE = "varchar", PROPNAME = "ACTYPE", VALUE = "%", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Actype", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@SHOWINDETAIL", DATATYPE = "tinyint",  PROPNAME = "SHOWINDETAIL", VALUE = "0", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "Show Detail", PRINTALTERNATEVALUE_QUERY = "" },
                new ReportDetail { REPORTNAME = "Party Group Ledger", PARAMNAME = "@ISPARYGROUPLEDGER", DATATYPE = "tinyint", PROPNAME = "ISPARYGROUPLEDGER", VALUE = "1", HAS_DEFAULT = 1, ISREPORTPARAMETER = 1, PRINTLABEL = "", PRINTALTERNATEVALUE_QUERY = "" },
                #endregion

                #region Accounts_Ledger
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@ACID", DATATYPE = "VARCHAR", PROPNAME = "ACID", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "ACCOUNT" , PRINTALTERNATEVALUE_QUERY = "SELECT ACNAME FROM RMD_ACLIST WHERE ACID='{0}'" },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@DATE1", DATATYPE = "DATETIME", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "FROM" },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@DATE2", DATATYPE = "DATETIME", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "TO" },

                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@CostCenter", DATATYPE = "VARCHAR", PROPNAME = "COSTCENTER", VALUE = "", HAS_DEFAULT = 0 },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@InSingleLedger", DATATYPE = "tinyint", PROPNAME = "InSingleLedger", VALUE = "", HAS_DEFAULT = 0 },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@BottomNarration", DATATYPE = "tinyint", PROPNAME = "BottomNarration", VALUE = "", HAS_DEFAULT = 0 },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@IsAccountLedger", DATATYPE = "tinyint", PROPNAME = "IsAccountLedger", VALUE = "", HAS_DEFAULT = 0 },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@DIV", DATATYPE = "VARCHAR", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTALTERNATEVALUE_QUERY = "SELECT NAME FROM DIVISION WHERE INITIAL='{0}'" },
                new ReportDetail { REPORTNAME = "Accounts_Ledger", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "CheckSummaryReport", VALUE = "", HAS_DEFAULT = 0 },
                #endregion

                #region Party Ledger Report
                new ReportDetail { REPORTNAME = "Party Ledger", PARAMNAME = "@DATE1 ", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "FROM" },
                new ReportDetail { REPORTNAME = "Party Ledger", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "TO" },
                new ReportDetail { REPORTNAME = "Party Ledger", PARAMNAME = "@ACID", DATATYPE = "varchar", PROPNAME = "PLEDGER_ACID", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTLABEL = "PARTY", PRINTALTERNATEVALUE_QUERY = "SELECT ACNAME FROM RMD_ACLIST WHERE ACID='{0}'" },
                new ReportDetail { REPORTNAME = "Party Ledger", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 0, ISREPORTPARAMETER = 1, PRINTALTERNATEVALUE_QUERY = "SELECT NAME FROM DIVISION WHERE INITIAL='{0}'" },
                new ReportDetail { REPORTNAME = "Party Ledger", PARAMNAME = "@FLG", DATATYPE = "varchar", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 0 },

                #endregion

                #region Debtors Report
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@DATE", DATATYPE = "varchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1, PRINTLABEL = "DATE"},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@D1", DATATYPE = "numeric", PROPNAME = "D1", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@D2", DATATYPE = "numeric", PROPNAME = "D2", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@D3", DATATYPE = "numerical", PROPNAME = "D3", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@D4", DATATYPE = "numerical", PROPNAME = "D4", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@D5", DATATYPE = "numerical", PROPNAME = "D5", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@D6", DATATYPE = "numerical", PROPNAME = "D6", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1,PRINTALTERNATEVALUE_QUERY="SELECT NAME FROM DIVISION WHERE INITIAL='{0}'"},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@SHOWDETAIL", DATATYPE = "tinyint", PROPNAME = "SHOWDETAIL", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@EXNEGETIVE", DATATYPE = "tinyint", PROPNAME = "EXNEGETIVE", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@CostCenter", DATATYPE = "varchar", PROPNAME = "COSTCENTER", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@DATE1", DATATYPE = "varchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0,ISREPORTPARAMETER=1, PRINTLABEL = "DATE"},
                new ReportDetail{ REPORTNAME = "Debtors Report", PARAMNAME = "@OPNINGONLY", DATATYPE = "tinyint", PROPNAME = "OPNINGONLY", VALUE = "",HAS_DEFAULT = 0},

                #endregion

                #region Creditors Report
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@DATE", DATATYPE = "varchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@D1", DATATYPE = "numeric", PROPNAME = "D1", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@D2", DATATYPE = "numeric", PROPNAME = "D2", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@D3", DATATYPE = "numeric", PROPNAME = "D3", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@D4", DATATYPE = "numeric", PROPNAME = "D4", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@D5", DATATYPE = "numeric", PROPNAME = "D5", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@D6", DATATYPE = "numeric", PROPNAME = "D6", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@SHOWDETAIL", DATATYPE = "tinyint", PROPNAME = "SHOWDETAIL", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@EXNEGETIVE", DATATYPE = "tinyint", PROPNAME = "EXNEGETIVE", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@CostCenter", DATATYPE = "varchar", PROPNAME = "COSTCENTER", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@DATE1", DATATYPE = "varchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0},
                new ReportDetail{ REPORTNAME = "Creditors Report", PARAMNAME = "@OPNINGONLY", DATATYPE = "tinyint", PROPNAME = "OPNINGONLY", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Cash Book

                , new ReportDetail{ REPORTNAME = "Cash Book Report", PARAMNAME = "@ACID", DATATYPE = "VARCHAR", PROPNAME = "CASH_ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Cash Book Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Cash Book Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Cash Book Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Cash Book Report", PARAMNAME = "@MERGE", DATATYPE = "tinyint", PROPNAME = "MergeVatAc", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Bank_Statement
                , new ReportDetail{ REPORTNAME = "Bank_Statement", PARAMNAME = "@ACID", DATATYPE = "VARCHAR", PROPNAME = "ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Bank_Statement", PARAMNAME = "@DATE1", DATATYPE = "DATETIME", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Bank_Statement", PARAMNAME = "@DATE2", DATATYPE = "DATETIME", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Bank_Statement", PARAMNAME = "@DIV", DATATYPE = "VARCHAR", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Bank_Statement", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Bank Status
                , new ReportDetail{ REPORTNAME = "Bank Status", PARAMNAME = "@DATE1 ", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Bank Status", PARAMNAME = "@DIV ", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Bank Status", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "1",HAS_DEFAULT = 1}
                #endregion

                #region Journal Book
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@FLAG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@DETAIL", DATATYPE = "tinyint", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@RMODE ", DATATYPE = "tinyint", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "VCHR", VALUE = "A",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = " @VCHR1", DATATYPE = "varchar", PROPNAME = "", VALUE = "A",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@DATE1 ", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@DATE2 ", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@div ", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@INAD", DATATYPE = "tinyint", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@INDVAT ", DATATYPE = "tinyint", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@TMODE", DATATYPE = "varchar", PROPNAME = "", VALUE = "%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@SERIES", DATATYPE = "varchar", PROPNAME = "JVSERIES", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Journal Book", PARAMNAME = "@ACID ", DATATYPE = "varchar", PROPNAME = "", VALUE = "%",HAS_DEFAULT = 1}
                #endregion

                #region Debit Book
                , new ReportDetail{ REPORTNAME = "Debit Note Book", PARAMNAME = "@FLAG", DATATYPE = "tinyint", PROPNAME = "", VALUE = "4",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Debit Note Book", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "", VALUE = "DN%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Debit Note Book", PARAMNAME = "@Date1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Debit Note Book", PARAMNAME = "@Date2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Debit Note Book", PARAMNAME = "@div", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 0}
                #endregion

                #region Credit Book
                , new ReportDetail{ REPORTNAME = "Credit Note Book", PARAMNAME = "@FLAG", DATATYPE = "tinyint", PROPNAME = "", VALUE = "4",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Credit Note Book", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "", VALUE = "CN%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Credit Note Book", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Credit Note Book", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Credit Note Book", PARAMNAME = "@div", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 0}
                #endregion

                #region Voucher Book
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@FLAG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@DETAIL", DATATYPE = "tinyint", PROPNAME = "DETAIL", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@RMODE", DATATYPE = "tinyint", PROPNAME = "RMODE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "VCHR", VALUE = "", HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@VCHR1", DATATYPE = "varchar", PROPNAME = "VCHR1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@div", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@INAD", DATATYPE = "tinyint", PROPNAME = "INAD", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@INDVAT", DATATYPE = "tinyint", PROPNAME = "INDVAT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@TMODE", DATATYPE = "varchar", PROPNAME = "TMODE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@SERIES", DATATYPE = "varchar", PROPNAME = "SERIES", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Voucher Book", PARAMNAME = "@ACID", DATATYPE = "varchar", PROPNAME = "ACID", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Order Datewise Report
                , new ReportDetail{ REPORTNAME = "Order Register Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Order Register Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Order Register Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Order Register Report", PARAMNAME = "@SUP", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Party Payment
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@DETAIL", DATATYPE = "tinyint", PROPNAME = "IsDetail", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@RMODE", DATATYPE = "tinyint", PROPNAME = "ReportOption", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@VCHR", DATATYPE = "VARCHAR", PROPNAME = "VCHR", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@VCHR1", DATATYPE = "varchar", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@div", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@INDVAT", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@TMODE", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@TMODE", DATATYPE = "VARCHAR", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@SERIES", DATATYPE = "VARCHAR", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Payment Book", PARAMNAME = "@ACID", DATATYPE = "VARCHAR", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                #endregion

                #region Opening Balance Entry Register
                , new ReportDetail{ REPORTNAME = "Opening Balance Entry Report", PARAMNAME = "@ACID", DATATYPE = "varchar", PROPNAME = "ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Opening Balance Entry Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Opening Trial Balance
                , new ReportDetail{ REPORTNAME = "Opening Trial Balance", PARAMNAME = "@DIV", DATATYPE = "nvarchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Opening Trial Balance", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Closing Trial Balance
                , new ReportDetail{ REPORTNAME = "Closing Trial Balance", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Closing Trial Balance", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Closing Trial Balance", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Closing Trial Balance", PARAMNAME = "@COSTCENTER", DATATYPE = "varchar", PROPNAME = "COSTCENTER", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Closing Trial Balance", PARAMNAME = "@WithSubledger", DATATYPE = "tinyint", PROPNAME = "WithSubledger", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Balance Sheet
                , new ReportDetail{ REPORTNAME = "Balance Sheet", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 1,ISREPORTPARAMETER = 1,PRINTLABEL="From Date",PRINTALTERNATEVALUE_QUERY=""},
                new ReportDetail{ REPORTNAME = "Balance Sheet", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 1,ISREPORTPARAMETER = 1,PRINTLABEL="To Date",PRINTALTERNATEVALUE_QUERY=""},
                new ReportDetail{ REPORTNAME = "Balance Sheet", PARAMNAME = "@div", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 1,ISREPORTPARAMETER = 1,PRINTLABEL="Division",PRINTALTERNATEVALUE_QUERY=""}
                #endregion

                #region SubLedger Smmary
                , new ReportDetail{ REPORTNAME = "SubLedger Summary Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Summary Report", PARAMNAME = "@ACID", DATATYPE = "nvarchar", PROPNAME = "ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Summary Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Summary Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Sub Ledger Report
                , new ReportDetail{ REPORTNAME = "SubLedger Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Report", PARAMNAME = "@ACID", DATATYPE = "varchar", PROPNAME = "ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "SubLedger Report", PARAMNAME = "@MAINAC", DATATYPE = "varchar", PROPNAME = "MLACID", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Stock Position Report
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@DATE", DATATYPE = "varchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@CAT", DATATYPE = "varchar", PROPNAME = "MENUCAT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@SUPPLIER", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@PATH", DATATYPE = "nvarchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@FIFO", DATATYPE = "tinyint", PROPNAME = "FIFO", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@TREE", DATATYPE = "tinyint", PROPNAME = "TREE", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@SHOWBC", DATATYPE = "tinyint", PROPNAME = "SHOWBC", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@SMAN", DATATYPE = "nvarchar", PROPNAME = "SMAN", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock Position", PARAMNAME = "@MC", DATATYPE = "varchar", PROPNAME = "MC", VALUE = "",HAS_DEFAULT = 1}

                #endregion

                #region Stock Valuation Report
                , new ReportDetail{ REPORTNAME = "Stock Valuation Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Valuation Report", PARAMNAME = "@PATH", DATATYPE = "nvarchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Valuation Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "0",HAS_DEFAULT = 1}
                #endregion

                #region Opening Stock Position
                , new ReportDetail{ REPORTNAME = "Opening Stock Position", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Opening Stock Position", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Category Wise Stock Position
                , new ReportDetail{ REPORTNAME = "Category Wise Stock Position", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Category Wise Stock Position", PARAMNAME = "@WAREHOUSE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Analysis By Item Group
                , new ReportDetail{ REPORTNAME = "Analysis By Item Group", PARAMNAME = "@MAJORGROUP", DATATYPE = "nvarchar", PROPNAME = "MAJORGROUP", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Analysis By Item Group", PARAMNAME = "@DATE", DATATYPE = "nvarchar", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Analysis By Item Group", PARAMNAME = "@FLG", DATATYPE = "nvarchar", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Analysis By Minus Stock
                , new ReportDetail{ REPORTNAME = "Analysis By Minus Stock", PARAMNAME = "@DATE", DATATYPE = "nvarchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Analysis By Minus Stock", PARAMNAME = "@MINUSWAREHOUSE", DATATYPE = "nvarchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Min Stock Position
                , new ReportDetail{ REPORTNAME = "Min Stock Position", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Min Stock Position", PARAMNAME = "@DIV ", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Min Stock Position", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Max Stock Position
                , new ReportDetail{ REPORTNAME = "Max Stock Position", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Max Stock Position", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Max Stock Position", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region ReOrder Stock Position
                , new ReportDetail{ REPORTNAME = "Re-Order Level Stock Position", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Re-Order Level Stock Position", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Re-Order Level Stock Position", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Stock Ageing Report
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@SUPPLIER", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@D1", DATATYPE = "numeric", PROPNAME = "D1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@D2", DATATYPE = "numeric", PROPNAME = "D2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@D3", DATATYPE = "numeric", PROPNAME = "D3", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@D4", DATATYPE = "numeric", PROPNAME = "D4", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@D5", DATATYPE = "numeric", PROPNAME = "D5", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@D6", DATATYPE = "numeric", PROPNAME = "D6", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@PRODUCT", DATATYPE = "varchar", PROPNAME = "PRODUCT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ageing Report", PARAMNAME = "@ByCostRate", DATATYPE = "tinyint", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                #endregion

                #region Stock ABC Analysis Report
                , new ReportDetail{ REPORTNAME = "Stock ABC Analysis Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock ABC Analysis Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock ABC Analysis Report", PARAMNAME = "@PATH ", DATATYPE = "VARCHAR", PROPNAME = "Path", VALUE = "",HAS_DEFAULT = 1}
                 #endregion


                #region Item Expiry Report
                , new ReportDetail{ REPORTNAME = "Item Expiry Report", PARAMNAME = "@DATE", DATATYPE = "smalldatetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Item Expiry Report", PARAMNAME = "@DATE1", DATATYPE = "smalldatetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Item Expiry Report", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Settlement Stock Register
                , new ReportDetail{ REPORTNAME = "Settlement Stock Register", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Settlement Stock Register", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Settlement Stock Register", PARAMNAME = "@MODE", DATATYPE = "varchar", PROPNAME = "SETTLEMENTMODE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Settlement Stock Register", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Settlement Report-Summary
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@WAREHOUSE", DATATYPE = "varchar", PROPNAME = "", VALUE = "%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@CATERY", DATATYPE = "varchar", PROPNAME = "", VALUE = "%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@PATH", DATATYPE = "varchar", PROPNAME = "", VALUE = "%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@SUPPLIER", DATATYPE = "varchar", PROPNAME = "", VALUE = "%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@BYBARCODE", DATATYPE = "tinyint", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@PTYPE", DATATYPE = "numeric", PROPNAME = "", VALUE = "0",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Settlement Report-Summary", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Stock Adjustment
                , new ReportDetail{ REPORTNAME = "Stock Adjustment Register", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Adjustment Register", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Adjustment Register", PARAMNAME = "@Batch", DATATYPE = "varchar", PROPNAME = "Batch", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Adjustment Register", PARAMNAME = "@Div", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Stock Variance Report
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@WAREHOUSE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@CATEGORY", DATATYPE = "varchar", PROPNAME = "MENUCAT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@SUPPLIER", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ITEMGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ForKeyInAdjust", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@BYBARCODE", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@WISE", DATATYPE = "VARCHAR", PROPNAME = "", VALUE = "ITEM",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ItemCode", DATATYPE = "VARCHAR", PROPNAME = "MCODE", VALUE = "",HAS_DEFAULT = 0}

                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@DIVISION", DATATYPE = "VARCHAR", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@BATCH", DATATYPE = "VARCHAR", PROPNAME = "Batch", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@FLAG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ShowFromAjustedRecord", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ShowDetail", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@IsCounted", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@IgnoreWarehouse", DATATYPE = "tinyint", PROPNAME = "IgnoreWarehouse", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ForVarianceReport", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Variance Report", PARAMNAME = "@ShowLatesPrice", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Stock Checking Report
                , new ReportDetail{ REPORTNAME = "Stock Checking Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Checking Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Checking Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Checking Report", PARAMNAME = "@WARE", DATATYPE = "varchar", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Checking Report", PARAMNAME = "@mgroup", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Stock Issue Register
                , new ReportDetail{ REPORTNAME = "Stock Issue Register", PARAMNAME = "@DATE1", DATATYPE = "DATETIME", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Issue Register", PARAMNAME = "@DATE2", DATATYPE = "DATETIME", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Issue Register", PARAMNAME = "@div", DATATYPE = "VARCHAR", PROPNAME = "DIVISION", VALUE = "%",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Stock Issue Register", PARAMNAME = "@ware", DATATYPE = "varchar", PROPNAME = "WAREHOUSEFROM", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Issue Register", PARAMNAME = "@WARE1", DATATYPE = "varchar", PROPNAME = "WAREHOUSETO", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Costing Report
                , new ReportDetail{ REPORTNAME = "Costing Report", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "VCHR", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Costing Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Costing Report", PARAMNAME = "@INDIVIDUALCOSTINGWISE", DATATYPE = "tinyint", PROPNAME = "INDIVIDUALCOSTINGWISE", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Costing Report", PARAMNAME = "@Date1", DATATYPE = "nvarchar", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Costing Report", PARAMNAME = "@date2", DATATYPE = "nvarchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 1}

                #endregion

                #region Purchase Report-Item Wise
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@PATH", DATATYPE = "varchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@V1", DATATYPE = "varchar", PROPNAME = "V1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@SUPPLIER", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "",HAS_DEFAULT = 0}

                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@CATID", DATATYPE = "varchar", PROPNAME = "MENUCAT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Report-Item Wise", PARAMNAME = "@MIGD", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Top N Purchase Report
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@MGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@RMODE", DATATYPE = "tinyint", PROPNAME = "RMODE", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "VCHR", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Purchase Report", PARAMNAME = "@PARTY", DATATYPE = "varchar", PROPNAME = "PLEDGER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Periodic Purchase Report
                , new ReportDetail{ REPORTNAME = "Periodic Purchase Report", PARAMNAME = "@WITHOUTDISCOUNT", DATATYPE = "tinyint", PROPNAME = "WITHOUTDISCOUNT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Purchase Report", PARAMNAME = "@Path", DATATYPE = "varchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Purchase Report", PARAMNAME = "@WITHVAT", DATATYPE = "tinyint", PROPNAME = "WITHVAT", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Order Forcast
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@SPCODE", DATATYPE = "VARCHAR", PROPNAME = "SUPPLIER_ACID", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@MGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@ISREPORT", DATATYPE = "tinyint", PROPNAME = "", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Order Forcast Report", PARAMNAME = "@leadtime", DATATYPE = "integer", PROPNAME = "LeadTime", VALUE = "",HAS_DEFAULT = 1}

                #endregion

                #region Sales Collection Report
                , new ReportDetail{ REPORTNAME = "Sales Collection Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Collection Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Collection Report", PARAMNAME = "@DIVISION ", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Collection Report", PARAMNAME = "@SHOWSHIFT", DATATYPE = "tinyint", PROPNAME = "", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Collection Report", PARAMNAME = "@SHIFT", DATATYPE = "varchar", PROPNAME = "SHIFTNAME", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Sales Report-Aggregated
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@Customer", DATATYPE = "varchar", PROPNAME = "CUSTOMER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@Supplier", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@date1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@date2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@Division", DATATYPE = "varchar", PROPNAME = "Division", VALUE = "", HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@Wise", DATATYPE = "varcahr", PROPNAME = "ReportOptionSelection", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Sales Report-Aggregated", PARAMNAME = "@WiseName", DATATYPE = "varchar", PROPNAME = "WiseName", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Profitability Sales Analysis Report
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@MCAT", DATATYPE = "varchar", PROPNAME = "MENUCAT", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@MGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@WISE", DATATYPE = "varchar", PROPNAME = "ReportOptionSelection", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@SUPPLIER", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@BARCODE", DATATYPE = "tinyint", PROPNAME = "", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@DIVISION", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Profitability Sales Analysis Report", PARAMNAME = "@Ptype", DATATYPE = "varchar", PROPNAME = "ItemType", VALUE = "", HAS_DEFAULT = 1 }

                #endregion

                #region Top N Sales Analysis Report
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@MGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@RMODE", DATATYPE = "tinyint", PROPNAME = "", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@VCHR", DATATYPE = "varchar", PROPNAME = "", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Sales Analysis Report", PARAMNAME = "@PARTY", DATATYPE = "@PARTY", PROPNAME = "PLEDGER_ACID", VALUE = "", HAS_DEFAULT = 1 }

                #endregion

                #region Worse Sales Analysis Report
                , new ReportDetail{ REPORTNAME = "Worse Sales Analysis Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Worse Sales Analysis Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Worse Sales Analysis Report", PARAMNAME = "@MGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "%", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Worse Sales Analysis Report", PARAMNAME = "@SQTY ", DATATYPE = "numeric", PROPNAME = "LeadTime", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Worse Sales Analysis Report", PARAMNAME = "@SUP", DATATYPE = "VARCHAR", PROPNAME = "SUPPLIER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Periodic Sales Analysis Report
                , new ReportDetail{ REPORTNAME = "Periodic Sales Analysis Report", PARAMNAME = "@WITHOUTDISCOUNT", DATATYPE = "tinyint", PROPNAME = "WITHOUTDISCOUNT", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Sales Analysis Report", PARAMNAME = "@Path", DATATYPE = "varchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Sales Analysis Report", PARAMNAME = "@WITHVAT", DATATYPE = "tinyint", PROPNAME = "WITHVAT", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Sales Pay  Analysis Report
                , new ReportDetail{ REPORTNAME = "Sales Pay Analysis Report", PARAMNAME = "@date1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Sales Pay Analysis Report", PARAMNAME = "@date2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Sales Pay Analysis Report", PARAMNAME = "@party", DATATYPE = "varchar", PROPNAME = "PLEDGER_ACID", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Sales Pay Analysis Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Sales Pay Analysis Report", PARAMNAME = "@flg", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Shift Close Report
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@TERMINAL", DATATYPE = "varchar", PROPNAME = "SALESTERMINAL", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@SHIFT", DATATYPE = "varchar", PROPNAME = "SHIFTNAME", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@IGNORESHIFT", DATATYPE = "tinyint", PROPNAME = "", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Shift Close Report", PARAMNAME = "@IGNORETERMINAL", DATATYPE = "tinyint", PROPNAME = "", VALUE = "", HAS_DEFAULT = 1 }

                #endregion

                #region Day Book
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@VTYPE", DATATYPE = "varchar", PROPNAME = "VTYPE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@EntryDateWise", DATATYPE = "tinyint", PROPNAME = "EntryDateWise", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@Series", DATATYPE = "varchar", PROPNAME = "Series", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@FromVchr", DATATYPE = "numeric", PROPNAME = "FromVchr", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Day Report", PARAMNAME = "@ToVchr", DATATYPE = "numeric", PROPNAME = "ToVchr", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Periodic Ledger Summary Report
                , new ReportDetail{ REPORTNAME = "Periodic Ledger Summary Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Ledger Summary Report", PARAMNAME = "@DATE1", DATATYPE = "nvarchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Ledger Summary Report", PARAMNAME = "@PATH", DATATYPE = "nvarchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Periodic Party Ledger Summary Report
                , new ReportDetail{ REPORTNAME = "Periodic Party Ledger Summary Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Party Ledger Summary Report", PARAMNAME = "@DATE1", DATATYPE = "nvarchar", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Periodic Party Ledger Summary Report", PARAMNAME = "@PATH", DATATYPE = "nvarchar", PROPNAME = "PATH", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Top N Membership Sales
                , new ReportDetail{ REPORTNAME = "Top N Membership Sales", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Membership Sales", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Membership Sales", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Membership Sales", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Top N Membership Sales", PARAMNAME = "@MEMNO", DATATYPE = "varchar", PROPNAME = "MEMID", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Periodic Membership Sales Summary
                , new ReportDetail{ REPORTNAME = "Membership Sales-Summary Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Summary Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Summary Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Summary Report", PARAMNAME = "@MEMNO", DATATYPE = "varchar", PROPNAME = "MEMID", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Summary Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Periodic Membership Sales Detail Report
                , new ReportDetail{ REPORTNAME = "Membership Sales-Detail Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Detail Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Detail Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Detail Report", PARAMNAME = "@MEMNO", DATATYPE = "varchar", PROPNAME = "MEMID", VALUE = "", HAS_DEFAULT = 0 }
                , new ReportDetail{ REPORTNAME = "Membership Sales-Detail Report", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 0 }
                #endregion

                #region Supplier By Product
                , new ReportDetail{ REPORTNAME = "Supplier Vs Product Analysis Report", PARAMNAME = "@DATE1", DATATYPE = "daetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Supplier Vs Product Analysis Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Supplier Vs Product Analysis Report", PARAMNAME = "@PARTY", DATATYPE = "varchar", PROPNAME = "SUPPLIER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Supplier Vs Product Analysis Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Supplier Vs Product Analysis Report", PARAMNAME = "@DIV", DATATYPE = "datetime", PROPNAME = "DIVISION", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Overall Supplier Performance Report
                , new ReportDetail{ REPORTNAME = "Overall Supplier Performance Report", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Overall Supplier Performance Report", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Due Voucher Report
                , new ReportDetail{ REPORTNAME = "Due Voucher Report", PARAMNAME = "@PARTY", DATATYPE = "varchar", PROPNAME = "PLEDGER_ACID", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Due Voucher Report", PARAMNAME = "@DATE", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Due Voucher Report", PARAMNAME = "@FLG", DATATYPE = "tinyint", PROPNAME = "FLAG", VALUE = "", HAS_DEFAULT = 1 }
                , new ReportDetail{ REPORTNAME = "Due Voucher Report", PARAMNAME = "@ROPTION", DATATYPE = "tinyint", PROPNAME = "ReportOption", VALUE = "", HAS_DEFAULT = 1 }
                #endregion

                #region Party Group Ledger
                , new ReportDetail{ REPORTNAME = "Party Group Ledger", PARAMNAME = "@DATE1", DATATYPE = "datetime", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Party Group Ledger", PARAMNAME = "@DATE2", DATATYPE = "datetime", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Party Group Ledger", PARAMNAME = "@DIV", DATATYPE = "varchar", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Party Group Ledger", PARAMNAME = "@FLAG", DATATYPE = "tinyint", PROPNAME = "PLEDGER_ACID", VALUE = "",HAS_DEFAULT = 1}
                #endregion

                #region Stock Ledger
                , new ReportDetail{ REPORTNAME = "Stock Ledger", PARAMNAME = "@MCODE", DATATYPE = "VARCHAR", PROPNAME = "MCODE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ledger", PARAMNAME = "@WAREHOUSE", DATATYPE = "VARCHAR", PROPNAME = "WAREHOUSE", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ledger", PARAMNAME = "@DATE1", DATATYPE = "DATETIME", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ledger", PARAMNAME = "@DATE2", DATATYPE = "DATETIME", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Stock Ledger", PARAMNAME = "@DIV", DATATYPE = "VARCHAR", PROPNAME = "DIVISION", VALUE = "",HAS_DEFAULT = 0}

                #endregion

                #region Annex 7
                , new ReportDetail{ REPORTNAME = "ANNEX 7 Report", PARAMNAME = "@DATE1", DATATYPE = "DATETIME", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "ANNEX 7 Report", PARAMNAME = "@DATE2", DATATYPE = "DATETIME", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Transaction Activity Log
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@ReportOption", DATATYPE = "INT", PROPNAME = "FLAG", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@SDate", DATATYPE = "DATETIME", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@EDate", DATATYPE = "DATETIME", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@UserID", DATATYPE = "VARCHAR", PROPNAME = "ItemType", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@HostNM", DATATYPE = "VARCHAR", PROPNAME = "SelectedHost", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@FormNM", DATATYPE = "VARCHAR", PROPNAME = "SelectedForm", VALUE = "",HAS_DEFAULT = 1}
                , new ReportDetail{ REPORTNAME = "Transaction Activity Log", PARAMNAME = "@ActionNM", DATATYPE = "VARCHAR", PROPNAME = "SelectedAction", VALUE = "",HAS_DEFAULT = 1}

                #endregion

                #region Vat Sales Register
                , new ReportDetail{ REPORTNAME = "Vat Sales Register Report", PARAMNAME = "@DATE1", DATATYPE = "VARCHAR", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Vat Sales Register Report", PARAMNAME = "@DATE2", DATATYPE = "VARCHAR", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Credit Note  Register
                , new ReportDetail{ REPORTNAME = "Credit Note Register Report", PARAMNAME = "@DATE1", DATATYPE = "VARCHAR", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Credit Note Register Report", PARAMNAME = "@DATE2", DATATYPE = "VARCHAR", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Purchase  Note  Register
                , new ReportDetail{ REPORTNAME = "Purchase Register Report", PARAMNAME = "@DATE1", DATATYPE = "VARCHAR", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Purchase Register Report", PARAMNAME = "@DATE2", DATATYPE = "VARCHAR", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Debit Note  Register
                , new ReportDetail{ REPORTNAME = "Debit Note Register Report", PARAMNAME = "@DATE1", DATATYPE = "VARCHAR", PROPNAME = "DATE1", VALUE = "",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "Debit Note Register Report", PARAMNAME = "@DATE2", DATATYPE = "VARCHAR", PROPNAME = "DATE2", VALUE = "",HAS_DEFAULT = 0}
                #endregion

                #region Recipe Report
                , new ReportDetail{ REPORTNAME = "RECEIPEREPORT", PARAMNAME = "@CAT", DATATYPE = "varchar", PROPNAME = "MENUCAT", VALUE = "%",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "RECEIPEREPORT", PARAMNAME = "@MGROUP", DATATYPE = "varchar", PROPNAME = "MGROUP", VALUE = "%",HAS_DEFAULT = 0}
                , new ReportDetail{ REPORTNAME = "RECEIPEREPORT", PARAMNAME = "@GROUP", DATATYPE = "varchar", PROPNAME = "GROUP", VALUE = "%",HAS_DEFAULT = 1}
                #endregion

            };
        }

        /// <summary>
        /// Rewrites print metadata in the REPORTDETAILS database table for one report. It sends
        /// eight UPDATE statements as a single batch. Each statement sets ISREPORTPARAMETER = 1 and
        /// a fixed PRINTLABEL, and some also set PRINTALTERNATEVALUE_QUERY, on rows whose PARAMNAME
        /// equals given names and whose ReportName equals the argument. It neither reads nor
        /// changes ReportDetailDataList, so afterwards the database rows and the in-memory rows can
        /// disagree. Calling it twice gives the same end state, because every statement writes
        /// constant values.
        /// </summary>
        public static void RefreshReportDetailTable(string ReportName)
        {
            // The connection string is read from GlobalClass.DataConnectionString at call time, so
            // a change there takes effect on the next call. The using block disposes the
            // connection even when Execute throws, returning it to the ADO.NET pool; the exception
            // still propagates to the caller. The connection is not opened explicitly, because
            // Dapper's Execute opens a closed connection for the command and closes it again
            // afterwards.
            using (var cnn = new System.Data.SqlClient.SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
            {
                // Dapper binds the ReportName property of the anonymous object to @ReportName in
                // every statement, so the name travels as a parameter rather than as text spliced
                // into the SQL. Doubled quotes inside the literals are SQL escapes; for example,
                // the @ACID update stores SELECT ACNAME FROM RMD_ACLIST WHERE ACID = '{0}'. Each
                // statement matches a different set of PARAMNAME values, so their order does not
                // change the outcome. No transaction is opened, so an error partway can leave
                // earlier statements applied. The returned row count is discarded, and an unknown
                // name updates nothing. A null name is sent as database NULL, which matches no
                // rows under the default ANSI_NULLS setting.
                cnn.Execute(@"UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'From Date' WHERE PARAMNAME = '@DATE1' AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'To Date'   WHERE PARAMNAME = '@DATE2' AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'Billing Status'   WHERE PARAMNAME = '@OPT_BILLSTATUS' AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'Account',  PRINTALTERNATEVALUE_QUERY = 'SELECT ACNAME FROM RMD_ACLIST WHERE ACID = ''{0}'''  WHERE PARAMNAME IN ('@ACID', '@SUPPLIER_ACID', '@PLEDGER_ACID') AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'Warehouse'   WHERE PARAMNAME = '@WAREHOUSE' AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'Division', PRINTALTERNATEVALUE_QUERY = 'SELECT NAME FROM DIVISION WHERE INITIAL = ''{0}''' WHERE PARAMNAME = '@DIVISION' AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'Item', PRINTALTERNATEVALUE_QUERY = 'SELECT DESCA FROM MENUITEM WHERE MCODE = ''{0}''' WHERE PARAMNAME = '@MCODE' AND ReportName = @ReportName;
UPDATE REPORTDETAILS SET ISREPORTPARAMETER = 1, PRINTLABEL = 'Major Group', PRINTALTERNATEVALUE_QUERY = 'SELECT DESCA FROM MENUITEM WHERE MCODE = ''{0}''' WHERE PARAMNAME = '@MGROUP' AND ReportName = @ReportName;", new { ReportName });
            }
        }
    }
}
