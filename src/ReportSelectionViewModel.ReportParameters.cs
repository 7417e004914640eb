/*
 * Holds the report-selection state that the report screen binds to: filter values, option
 * switches, the date range and the lookup lists that fill its pickers. Most members are
 * backing-field wrappers that raise OnPropertyChanged, but several setters push values into other
 * state. The three grouping checkboxes overwrite _WISE, DateSelectionOption moves DATE1, and
 * DATE1/DATE2 stay in step with their BSDATE1/BSDATE2 strings through GlobalClass conversions. The
 * FLAG getter is the main derivation point: each read picks a numeric mode from
 * ReportFields.ReportName and the current checkboxes, and for some reports also writes wildcard
 * defaults into VCHR, PATH and the group fields, so it should be read after the checkboxes are
 * set. The VTYPE setter uses Dapper to query RMD_SEQUENCES and reload VSeriesList for the Day
 * Report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Models;
using POS.ViewModel;
using System.Data.SqlClient;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {
        #region Propertie

        #region Voucher Variable

        /// <summary>
        /// Voucher type filter. A null or empty value reads back as the SQL wildcard "%", and the
        /// getter stores that default so later reads also see "%".
        /// </summary>
        public string VTYPE
        {
            get { if (string.IsNullOrEmpty(_VTYPE)) { _VTYPE = "%"; } return _VTYPE; }
            // Raises the change first. Then, only while ReportName (not ReportFields.ReportName,
            // which FLAG uses) is "Day Report", it replaces VSeriesList with the RMD_SEQUENCES
            // rows whose VOUCHERTYPE equals this value. Any exception is swallowed, so on a
            // database error VSeriesList keeps its previous contents.
            set
            {
                _VTYPE = value;
                OnPropertyChanged(nameof(VTYPE));
                try
                {
                    if (ReportName == "Day Report")
                    {
                        // Dapper opens the closed connection for the query, and the using block
                        // disposes it once the rows have been materialised into the collection.
                        using (var cn = new SqlConnection(GlobalClass.DataConnectionString))
                        {
                            // The anonymous parameter reads the VTYPE getter rather than the raw
                            // value, so a null or empty assignment is sent as "%". Columns are
                            // aliased so Dapper can map them onto VoucherSeries by name.
                            VSeriesList = new ObservableCollection<VoucherSeries>(cn.Query<VoucherSeries>("SELECT VNAME as Prefix,VOUCHERTYPE AS VoucherMainPrefix,VOUCHERNAME,PHISCALID FROM RMD_SEQUENCES  WHERE  VOUCHERTYPE = @VTYPE", new { VTYPE }));
                        }
                    }
                }
                catch { }
            }
        }

        #endregion
        #region Fields variable


        public string SALESMAN
        {
            get { return _salesMan; }
            set
            {
                _salesMan = value;
                OnPropertyChanged("SalesMan");
            }
        }

        /// <summary>
        /// Grouping key for the report. The checkItemWise, checkCatagoryWise and checkGroupWise
        /// setters write _WISE directly, so their changes raise no WISE notification.
        /// </summary>
        public string WISE
        {
            get { return _WISE; }
            set
            {
                _WISE = value;
                OnPropertyChanged("WISE");
            }
        }

        public string SaveMessage
        {
            get { return _SaveMessage; }
            set
            {
                _SaveMessage = value;
                OnPropertyChanged("SaveMessage");
            }
        }

        public bool CHKSHOWTIMEWISE
        {
            get { return _CHKSHOWTIMEWISE; }
            set
            {
                _CHKSHOWTIMEWISE = value;
            }
        }

        public bool CHKINCLUDESALESRETURN
        {
            get { return _CHKINCLUDESALESRETURN; }
            set
            {
                _CHKINCLUDESALESRETURN = value;
                OnPropertyChanged("CHKINCLUDESALESRETURN");

            }
        }

        /// <summary>
        /// Optional time bounds. As auto-properties they raise no change notification when assigned
        /// from code.
        /// </summary>
        public DateTime? TIME1 { get; set; }

        public DateTime? TIME2 { get; set; }

        public byte ReportFormart
        {
            get { return _ReportFormart; }
            set
            {
                _ReportFormart = value;
                OnPropertyChanged("ReportFormart");

            }
        }

        public byte ReportOption
        {
            get { return _ReportOption; }
            set
            {
                _ReportOption = value;
                OnPropertyChanged("ReportOption");

            }
        }

        /// <summary>
        /// Read-only constant: every read returns 1, whatever else is selected.
        /// </summary>
        public byte SubLedgerFlag
        {
            get { return 1; }

        }

        /// <summary>
        /// Preset start-date picker: 0 is today, 1 is seven days back, 2 is the first of the
        /// current month, and 3 is January 1 of the current year. DATE2 is never touched. Any other
        /// value leaves DATE1 as it is but is still stored and announced.
        /// </summary>
        public byte DateSelectionOption
        {
            get { return _DateSelectionOption; }
            set
            {
                switch (value)
                {
                    case 0:
                        // Each case assigns through the DATE1 property rather than its field, so
                        // DATE1's setter also recomputes and announces BSDATE1.
                        DATE1 = DateTime.Today;
                        break;
                    case 1:
                        // Worked example: if today is the 20th, subtracting seven whole days gives
                        // the 13th. The result is at midnight, because Today carries no time part.
                        DATE1 = DateTime.Today.Subtract(new TimeSpan(7, 0, 0, 0, 0));
                        break;
                    case 2:
                        // Example: on the 20th of any month this yields the 1st of that same month
                        // and year.
                        DATE1 = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                        break;
                    case 3:
                        DATE1 = DateTime.Parse("01/01/" + DateTime.Today.Year);
                        break;
                }

                _DateSelectionOption = value;
                OnPropertyChanged("DateSelectionOption");
            }
        }

        public byte SHOWDETAIL
        {
            get { return _SHOWDETAIL; }
            set
            {
                _SHOWDETAIL = value;
                OnPropertyChanged("SHOWDETAIL");
            }
        }

        public byte EXNEGETIVE
        {
            get { return _EXNEGETIVE; }
            set
            {
                _EXNEGETIVE = value;
                OnPropertyChanged("EXNEGETIVE");
            }
        }

        public byte OPNINGONLY
        {
            get { return _OPNINGONLY; }
            set
            {
                _OPNINGONLY = value;
                OnPropertyChanged("OPNINGONLY");
            }
        }

        public byte MergeVatAc
        {
            get { return _MergeVatAc; }
            set
            {
                _MergeVatAc = value;
                OnPropertyChanged("MergeVatAc");
            }
        }

        public short InSingleLedger
        {
            get { return _IsSingleLedger; }
            set
            {
                _IsSingleLedger = value;
                OnPropertyChanged("InSingleLedger");
            }
        }

        /// <summary>
        /// These auto-properties raise no change notification. INAD is set to 1 by ADCheck.
        /// OpeningWithStatus equal to 1 steers the Debtors Report branch of FLAG.
        /// </summary>
        public byte FIFO { get; set; }
        public short BottomNarration { get; set; }

        public short IsAccountLedger { get; set; }

        public byte OpeningWithStatus { get; set; }

        public byte IgnoreWarehouse { get; set; }

        public byte BarcodeWise { get; set; }

        public byte RMODE { get; set; }

        public byte INAD { get; set; }

        public byte WITHOUTDISCOUNT { get; set; }

        public byte WITHVAT { get; set; }

        public byte TreeFormat { get; set; }

        public byte SHOWBC { get; set; }

        public byte DIVISIONWISE { get; set; }

        public byte SHOWINTERCOMPANYONLY { get; set; }

        public byte DOVALUATION { get; set; }

        public byte SHOWVALUATIONRATE
        {
            get { return _SHOWVALUATIONRATE; }
            set
            {
                _SHOWVALUATIONRATE = value;
                OnPropertyChanged("SHOWVALUATIONRATE");
            }
        }

        /// <summary>
        /// Stock figures are stored and announced exactly as set; nothing in this class derives
        /// them.
        /// </summary>
        public decimal OSTOCK
        {
            get { return _OSTOCK; }
            set
            {
                _OSTOCK = value; OnPropertyChanged("OSTOCK");

            }

        }

        public decimal CSTOCK
        {

            get { return _CSTOCK; }
            set
            {
                _CSTOCK = value;
                OnPropertyChanged("CSTOCK");


            }
        }

        public string DISRATE
        {
            get { return _DISRATE; }
            set
            {
                _DISRATE = value;
                OnPropertyChanged("DISRATE");
            }
        }

        /// <summary>
        /// Branch filters are kept as plain strings with no notification, so a view only sees
        /// values it wrote itself.
        /// </summary>
        public string FROM_BRANCH
        {
            get;
            set;
        }

        public string TO_BRANCH
        {
            get;
            set;
        }

        public string BranchTransferOut
        {
            get;
            set;
        }

        public string BranchTransferIn
        {
            get;
            set;
        }

        /// <summary>
        /// Numeric mode for the report, recomputed on every read from ReportFields.ReportName and
        /// the current checkboxes. For report names not listed here, and in branches where no
        /// condition matches, the value last stored in _flag is returned unchanged. That value
        /// comes from the setter or an earlier read.
        /// </summary>
        public short FLAG
        {
            get
            {
                // Journal Book and Voucher Book enter this branch but set nothing, so they keep
                // whatever FLAG was last assigned.
                if (ReportFields.ReportName == "Journal Book" || ReportFields.ReportName == "Voucher Book" || ReportFields.ReportName == "Order Register Report")
                {
                    if (ReportFields.ReportName == "Order Register Report")
                    {
                        // CheckDelivered is tested first, so with both delivery boxes on the
                        // result is 2, not 3. With neither box on, it is 1.
                        if (CheckDelivered)
                        {
                            _flag = 2;
                        }
                        else if (CheckNonDelivered)
                        {
                            _flag = 3;
                        }
                        else
                        {
                            _flag = 1;
                        }
                    }

                }
                else
                {
                    // Several branches below also write defaults into VCHR, PATH, _MGROUP or
                    // _MENUCAT. Reading FLAG for those reports therefore replaces these filters,
                    // and the backing-field writes raise no notification.
                    if (ReportFields.ReportName == "Party Payment Book")
                    {
                        _flag = 5;
                        VCHR = "PV%";
                    }
                    else if (ReportFields.ReportName == "Party Ledger")
                    {
                        _flag = 2;
                        VCHR = "%";
                    }
                    else if (ReportFields.ReportName == "Stock Ageing Report")
                    {
                        // Item-wise wins over category-wise, which wins over group-wise, giving 0,
                        // 2 and 1 respectively. With none checked, _flag keeps its previous value.
                        if (checkItemWise)
                        {
                            _flag = 0;
                        }
                        else if (checkCatagoryWise)
                        {
                            _flag = 2;
                        }
                        else if (checkGroupWise)
                        {
                            _flag = 1;
                        }
                    }

                    else if (ReportFields.ReportName == "Debtors Report")
                    {
                        // Ageing takes priority: with CheckShowAging on the result is 0 whatever
                        // OpeningWithStatus holds. Otherwise OpeningWithStatus == 1 gives 2, and
                        // any other value gives 1.
                        if (CheckShowAging)
                        {
                            _flag = 0;
                        }
                        else if (OpeningWithStatus == 1)
                        {
                            _flag = 2;
                        }
                        else
                        {
                            _flag = 1;
                        }
                    }
                    else if (ReportFields.ReportName == "Stock ABC Analysis Report")
                    {
                        // Both outcomes reset PATH to "%". Only the flag differs: 2 for
                        // group-wise, 1 otherwise.
                        if (checkGroupWise)
                        {
                            _flag = 2;
                            PATH = "%";
                        }
                        else
                        {
                            _flag = 1;
                            PATH = "%";
                        }
                    }



                    else if (ReportFields.ReportName == "Top N Purchase Report")
                    {
                        // These two tests are separate ifs rather than an else chain. With both
                        // boxes checked the group branch runs last and the result is 2. With
                        // neither checked, _flag and _MGROUP are left as they were.
                        if (checkItemWise)
                        {
                            _flag = 1;
                            _MGROUP = "%";
                        }

                        if (checkGroupWise)
                        {




                            _flag = 2;
                            _MGROUP = "%";
                        }
                    }
                    else if (ReportFields.ReportName == "Top N Sales Analysis Report")
                    {
                        // Supplier-wise is checked before group-wise. Only those two branches
                        // reset _MGROUP to "%"; the fallback value 1 leaves the group untouched.
                        if (SuppilerWise)
                        {
                            _flag = 3;
                            _MGROUP = "%";
                        }
                        else if (checkGroupWise)
                        {
                            _flag = 2;
                            _MGROUP = "%";
                        }
                        else
                        {
                            _flag = 1;
                        }
                    }
                    else if (ReportFields.ReportName == "Order Forcast Report")
                    {
                        _flag = 1;
                        // This report clears _MGROUP to an empty string, not the "%" wildcard used
                        // by the other reports.
                        _MGROUP = "";
                    }
                    else if (ReportFields.ReportName == "Purchase Report-Item Wise")
                    {
                        _flag = 1;
                        // "%" is filled in only where the group or category is null or empty, so
                        // an explicit choice is kept. PATH and VCHR, by contrast, are overwritten
                        // on every read.
                        if (string.IsNullOrEmpty(_MGROUP)) { _MGROUP = "%"; }
                        if (string.IsNullOrEmpty(_MENUCAT)) { _MENUCAT = "%"; }
                        PATH = "%";
                        VCHR = "PV%";
                    }
                    else if (ReportFields.ReportName == "MemberShip Sales -Detail Report")
                    {
                        // The membership reports map to fixed flags: detail 3, point status 1,
                        // summary 2, and Top N 4.
                        _flag = 3;
                    }
                    else if (ReportFields.ReportName == "Membership Point Status Report")
                    {
                        _flag = 1;
                    }
                    else if (ReportFields.ReportName == "Membership Sales-Summary Report")
                    {
                        _flag = 2;
                    }
                    else if (ReportFields.ReportName == "Top N Membership Sales")
                    {
                        _flag = 4;
                    }
                }
                return _flag;
            }
            // A value stored here survives only for report names the getter does not recompute,
            // such as Journal Book and Voucher Book. For the other handled names, the next read
            // may replace it.
            set
            {
                _flag = value;
                OnPropertyChanged("FLAG");
            }
        }

        public int FROMVNO
        {
            get { return _FROMVNO; }
            set
            {
                _FROMVNO = value;
                OnPropertyChanged("FROMVNO");
            }
        }

        public int TOVNO
        {
            get { return _TOVNO; }
            set
            {
                _TOVNO = value;
                OnPropertyChanged("TOVNO");
            }
        }

        public decimal ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }



        public byte HASMULTILEDGER
        {
            get { return _HASMULTILEDGER; }
            set
            {
                _HASMULTILEDGER = value;
                OnPropertyChanged("HASMULTILEDGER");
            }
        }

        public byte SHOWPRODUCTDETAIL
        {
            get { return _SHOWPRODUCTDETAIL; }
            set
            {
                _SHOWPRODUCTDETAIL = value;
                OnPropertyChanged("SHOWPRODUCTDETAIL");
            }
        }

        public byte SUMMARYREPORT
        {
            get { return _SUMMARYREPORT; }
            set
            {
                _SUMMARYREPORT = value;
                OnPropertyChanged("SUMMARYREPORT");
            }
        }

        public byte REPORTBYCOSTCENTER
        {
            get { return _REPORTBYCOSTCENTER; }
            set
            {
                _REPORTBYCOSTCENTER = value;
                OnPropertyChanged("REPORTBYCOSTCENTER");
            }
        }

        public string PARENT
        {
            get { return _PARENT; }
            set
            {
                _PARENT = value;
                OnPropertyChanged("PARENT");
            }
        }

        public string ACTYPE
        {
            get { return _ACTYPE; }
            set
            {
                _ACTYPE = value;
                OnPropertyChanged("ACTYPE");
            }
        }

        public byte SHOWINDETAIL
        {
            get { return _SHOWINDETAIL; }
            set
            {
                _SHOWINDETAIL = value;
                OnPropertyChanged("SHOWINDETAIL");
            }
        }

        public byte ISPARTYGROUPLEDGER
        {
            get { return _ISPARTYGROUPLEDGER; }
            set
            {
                _ISPARTYGROUPLEDGER = value;
                OnPropertyChanged("ISPARTYGROUPLEDGER");
            }
        }

        public int AGE
        {
            get { return _AGE; }
            set
            {
                _AGE = value;
                OnPropertyChanged("AGE");
            }
        }

        public string BILLED
        {
            get { return _BILLED; }
            set
            {
                _BILLED = value;
                OnPropertyChanged("BILLED");
            }
        }

        public string DELIVERYTYPE
        {
            get { return _DELIVERYTYPE; }
            set
            {
                _DELIVERYTYPE = value;
                OnPropertyChanged("DELIVERYTYPE");
            }
        }

        public string REPORT_TYPE
        {
            get { return _REPORT_TYPE; }
            set
            {
                _REPORT_TYPE = value;
                OnPropertyChanged("REPORT_TYPE");
            }
        }

        /// <summary>
        /// Turning the option on clears SUPPLIER_ACID. Turning it off does not bring back the
        /// earlier supplier.
        /// </summary>
        public bool IgnoreSupplier
        {
            get { return _IgnoreSupplier; }
            set
            {
                _IgnoreSupplier = value;
                OnPropertyChanged("IgnoreSupplier");

                if (_IgnoreSupplier)
                {
                    SUPPLIER_ACID = null;
                }
            }
        }

        /// <summary>
        /// Checking sets MGROUP to "%" through its property. Unchecking leaves MGROUP at "%" until
        /// another group is chosen.
        /// </summary>
        public bool CheckAllMGroup
        {
            get { return _CheckAllMGroup; }
            set
            {
                _CheckAllMGroup = value;
                OnPropertyChanged("CheckAllMGroup");
                if (_CheckAllMGroup)
                {
                    MGROUP = "%";

                }

            }
        }

        /// <summary>
        /// Checking sets INAD to 1. Unchecking does not reset INAD, which stays 1 unless something
        /// assigns it directly.
        /// </summary>
        public bool ADCheck
        {
            get { return _ADCheck; }
            set
            {
                _ADCheck = value;
                OnPropertyChanged("ADCheck");
                if (_ADCheck)
                {
                    INAD = 1;

                }

            }
        }

        public bool CheckBarcodeWise
        {
            get { return _CheckBarcodeWise; }
            set
            {
                _CheckBarcodeWise = value;
                OnPropertyChanged("CheckBarcodeWise");
            }
        }

        public bool CheckShowAging
        {
            get { return _CheckShowAging; }
            set
            {
                _CheckShowAging = value;
                OnPropertyChanged("CheckShowAging");

            }
        }

        public bool CheckNonTree
        {
            get { return _CheckNonTree; }
            set
            {
                _CheckNonTree = value;
                OnPropertyChanged("CheckNonTree");
            }
        }

        public bool CheckSummaryReport
        {
            get
            { return _CheckSummaryReport; }
            set { _CheckSummaryReport = value; OnPropertyChanged("CheckSummaryReport"); }
        }

        public bool CostCenterSelectionVisibility
        {
            get { return _CostCenterSelectionVisibility; }
            set { _CostCenterSelectionVisibility = value; OnPropertyChanged("CostCenterSelectionVisibility"); }
        }

        /// <summary>
        /// Mirrors the value into CostCenterSelectionVisibility, which raises its own notification.
        /// The selection panel bound to it is therefore visible exactly while this box is checked.
        /// </summary>
        public bool CostCenterCheck
        {
            get { return _CostCenterCheck; }
            set
            {
                _CostCenterCheck = value;
                OnPropertyChanged("CostCenterCheck");

                if (value)
                {
                    CostCenterSelectionVisibility = true;
                }
                else
                {
                    CostCenterSelectionVisibility = false;
                }
            }
        }

        public string REPORTTITLE { get; set; }

        /// <summary>
        /// Checking clears the _ACID field directly, bypassing the ACID setter. For that reason
        /// ACID's notification is raised by hand on every assignment, checked or not, so anything
        /// bound to ACID refreshes.
        /// </summary>
        public bool ConsoldatedCashBookCheack
        {
            get { return _ConsoldatedCashBookCheack; }
            set
            {
                _ConsoldatedCashBookCheack = value;

                if (_ConsoldatedCashBookCheack)
                {
                    _ACID = null;
                }

                OnPropertyChanged("ConsoldatedCashBookCheack");
                OnPropertyChanged("ACID");
            }
        }

        public bool SHOWSHIFT
        {
            get { return _SHOWSHIFT; }
            set { _SHOWSHIFT = value; OnPropertyChanged("SHOWSHIFT"); }
        }


        /// <summary>
        /// Each of the three grouping setters writes its keyword into _WISE even when its box is
        /// being cleared, so _WISE holds the keyword of whichever setter ran last. For example,
        /// setting checkGroupWise true and then checkItemWise false leaves "ITEM".
        /// </summary>
        public bool checkItemWise
        {
            get { return _itemwise; }
            set
            {
                _itemwise = value;
                _WISE = "ITEM";
                OnPropertyChanged("checkItemWise");
            }
        }

        public bool checkCatagoryWise
        {
            get { return _catagorywise; }
            set
            {
                _catagorywise = value;
                _WISE = "ITEMCATEGORY";
                OnPropertyChanged("checkCatagoryWise");
            }
        }

        public bool checkGroupWise
        {
            get { return _majorgropwise; }
            set
            {
                _majorgropwise = value;
                _WISE = "GROUP";
                OnPropertyChanged("checkGroupWise");
            }
        }

        public bool IsDetail
        {
            get { return _IsDetail; }
            set
            {
                _IsDetail = value;
                OnPropertyChanged("IsDetail");

            }
        }

        /// <summary>
        /// Plain auto-properties with no notification. SuppilerWise, CheckDelivered and
        /// CheckNonDelivered among them are read by FLAG, so set them before reading it.
        /// </summary>
        public bool SuppilerWise { get; set; }

        public bool CustomerWise { get; set; }

        public bool CheckCostCenterVisibility { get; set; }

        public bool TerminalWise { get; set; }

        public bool ShiftWise { get; set; }

        public bool UserWise { get; set; }

        public bool DateWise { get; set; }

        public bool CheckCosting { get; set; }

        public bool ItemTypeWise { get; set; }

        public bool CheckAllGroups { get; set; }

        public bool checkExcludeVAT { get; set; }

        public bool VoucherWise { get; set; }

        public bool VAT
        {
            get { return _VAT; }
            set { _VAT = value; OnPropertyChanged("VAT"); }
        }
        public bool CheckPurchaseJournalVoucher { get; set; }

        public bool CheckContralJournalVoucher { get; set; }

        public bool CheckJournalVoucher { get; set; }

        public bool CheckAll { get; set; }

        public bool CheckDelivered { get; set; }

        public bool CheckNonDelivered { get; set; }

        public bool CheckHorizontalBalanceSheet { get; set; }

        public byte SHOWSUBLEDGER { get; set; }

        public bool SHOWDEBTORSCREDTITORS { get; set; }

        public int AREA_ID
        {
            get { return _AREA_ID; }
            set { _AREA_ID = value; OnPropertyChanged("AREA_ID"); }
        }

        public int CATEGORY_ID
        {
            get { return _CATEGORY_ID; }
            set { _CATEGORY_ID = value; OnPropertyChanged("CATEGORY_ID"); }
        }

        public bool EnableCanReportLoad
        {
            get
            {
                return _EnableCanReprotLoad;
            }
            set
            {
                _EnableCanReprotLoad = value;
                OnPropertyChanged(nameof(EnableCanReportLoad));
            }
        }

        public bool DayStartDateVisibility { get; set; }

        public DateTime FBDATE
        {
            get { return _FBDATE; }
            set { _FBDATE = value; OnPropertyChanged("FEDATE"); }
        }

        /// <summary>
        /// An equal assignment returns early, so no notification or conversion runs. Otherwise the
        /// new date is converted with GlobalClass.GetBSDate, and BSDATE1 is updated and announced
        /// only when that string actually changes.
        /// </summary>
        public DateTime DATE1
        {
            get { return _Date1; }
            set
            {
                if (_Date1 == value) return;
                _Date1 = value;
                OnPropertyChanged("DATE1");
                var _CV = GlobalClass.GetBSDate(_Date1);
                if (_CV != _BSDATE1)
                {
                    // Writes the field, not the BSDATE1 property, so BSDATE1's reverse conversion
                    // does not run and the two setters cannot keep calling each other.
                    _BSDATE1 = _CV;
                    OnPropertyChanged("BSDATE1");
                }

            }
        }
        /// <summary>
        /// Same pattern as DATE1 for the end of the range, paired with BSDATE2.
        /// </summary>
        public DateTime DATE2
        {
            get { return _Date2; }
            set
            {
                if (_Date2 == value) return;
                _Date2 = value;
                OnPropertyChanged("DATE2");
                var _CV = GlobalClass.GetBSDate(_Date2);
                if (_CV != _BSDATE2)
                {
                    _BSDATE2 = _CV;
                    OnPropertyChanged("BSDATE2");
                }
            }
        }
        /// <summary>
        /// String form of DATE1 that the user can type. Null is ignored. Text that
        /// GlobalClass.GetAdDate cannot turn into a date is rejected: BSDATE1 is re-raised so the
        /// view reloads the last stored string.
        /// </summary>
        public string BSDATE1
        {
            get { return _BSDATE1; }
            set
            {
                if (value == null) return;
                var _ADDate = GlobalClass.GetAdDate(value);
                if (!_ADDate.HasValue)
                {
                    OnPropertyChanged("BSDATE1");
                    return;
                }
                // The converted date goes to _Date1 directly, and only when it differs. This
                // avoids re-entering DATE1's setter, which would overwrite the string just typed
                // with a recomputed one.
                if (_ADDate != _Date1)
                {
                    _Date1 = _ADDate.Value;
                    OnPropertyChanged("DATE1");
                }
                _BSDATE1 = value;
                OnPropertyChanged("BSDATE1");
            }
        }
        /// <summary>
        /// Mirrors BSDATE1 for the end date, keeping _Date2 and _BSDATE2 in step the same way.
        /// </summary>
        public string BSDATE2
        {
            get { return _BSDATE2; }
            set
            {
                if (value == null) return;
                var _ADDate = GlobalClass.GetAdDate(value);
                if (!_ADDate.HasValue)
                {
                    OnPropertyChanged("BSDATE2");
                    return;
                }
                if (_ADDate != _Date2)
                {
                    _Date2 = _ADDate.Value;
                    OnPropertyChanged("DATE2");
                }
                _BSDATE2 = value;
                OnPropertyChanged("BSDATE2");
            }
        }

        /// <summary>
        /// Card filter where "%" means any card. A null field reads as "%" and is stored that way,
        /// and the picker value "All" is turned into "%" on assignment. An empty string is kept as
        /// it is.
        /// </summary>
        public string CARDNO
        {
            get { if (_CARDNO == null) { _CARDNO = "%"; } return _CARDNO; }
            set { _CARDNO = value;
                if (_CARDNO == "All")
                {
                    _CARDNO = "%";
                }
                OnPropertyChanged("CARDNO");
            }
        }

        public List<ContextMenuDynamic> rvContextMenuDynamics { get; set; }

        public IEnumerable<string> TransactionFormList { get; set; }

        public IEnumerable<string> TransactionActionList { get; set; }

        public IEnumerable<string> TransactionHostList { get; set; }

        public ObservableCollection<SalesMan> SalesManList
        {
            get { return _SalesManList; }
            set { _SalesManList = value; OnPropertyChanged("SalesManList"); }
        }

        public ObservableCollection<TMenuitem> MenuList { get { return _MenuList; } set { _MenuList = value; OnPropertyChanged("MenuList"); } }

        public ObservableCollection<string> AdjustmentBatchList
        {
            get
            {
                return _AdjustmentBatchList;
            }
            set
            {
                _AdjustmentBatchList = value;
                OnPropertyChanged(nameof(AdjustmentBatchList));
            }
        }

        public ObservableCollection<Account> AccountLedgerList { get => _AccountLedgerList; set { _AccountLedgerList = value; OnPropertyChanged(nameof(AccountLedgerList)); } }

        /// <summary>
        /// When the field is null, each read returns a new empty collection that is not stored, so
        /// bindings see an empty list instead of null.
        /// </summary>
        public ObservableCollection<Account> LedgerTypelist { get { return _LedgerTypelist ?? new ObservableCollection<Account>(); } set { _LedgerTypelist = value; OnPropertyChanged(nameof(LedgerTypelist)); } }
        public ObservableCollection<Member> MemberCollectonList { get { return _MemberCollectonList; } set { _MemberCollectonList = value; OnPropertyChanged("MemberCollectonList"); } }

        public ObservableCollection<TAcList> CustomerList { get { return _CustomerList; } set { _CustomerList = value; OnPropertyChanged("CustomerList"); } }

        public ObservableCollection<Account> PartyGroupList { get { return _PartyGroupList; } set { _PartyGroupList = value; OnPropertyChanged("PartyGroupList"); } }

        public ObservableCollection<string> VOUCHERTYPELIST { get { return _VOUCHERTYPELIST; } set { _VOUCHERTYPELIST = value; OnPropertyChanged("VOUCHERTYPELIST"); } }

        public ObservableCollection<string> ItemTypeList
        {
            get
            {
                return _ItemTypeList;
            }

            set
            {
                _ItemTypeList = value;
                OnPropertyChanged("ItemTypeList");
            }
        }

        public ObservableCollection<TSalesTerminal> SalesTerminalList { get { return _SalesTerminalList; } set { _SalesTerminalList = value; OnPropertyChanged("SalesTerminalList"); } }

        public ObservableCollection<MenuItem> MajorGroupList { get { return _majorgrouplist; } set { _majorgrouplist = value; OnPropertyChanged("MajorGroupList"); } }

        public ObservableCollection<string> ExpensesVoucherList { get; set; }
        public ObservableCollection<string> IncomeVoucherList { get; set; }

        public ObservableCollection<string> VoucherTypeNameList { get; set; }

        public ObservableCollection<Account> MainLedgerList
        {
            get
            {
                return _MainLedgerList;
            }

            set
            {
                _MainLedgerList = value;
                OnPropertyChanged("MainLedgerList");
            }
        }

        /// <summary>
        /// Lazy load: a read with a null field first calls GetPartylist, then returns whatever the
        /// field holds after that call.
        /// </summary>
        public ObservableCollection<Account> PartyLedgerList { get { if (_partyledgerlist == null) { GetPartylist(); } return _partyledgerlist; } set { _partyledgerlist = value; OnPropertyChanged("PartyLedgerList"); } }

        public ObservableCollection<TAcList> SuppilerList { get { return _suppilerlist; } set { _suppilerlist = value; OnPropertyChanged("SuppilerList"); } }

        public string SALESMODE { get { return _SALESMODE; } set { _SALESMODE = value; OnPropertyChanged("SALESMODE"); } }

        public ObservableCollection<string> SalesModeList { get; set; }
        public List<TDivision> DivisionList
        {
            get
            {
                return _DivisionList;
            }
            set
            {
                _DivisionList = value;

                OnPropertyChanged("DivisionList");
            }
        }

        public ObservableCollection<TMenuitem> MGroupList
        {
            get
            {
                return _MGroupList;
            }
            set
            {
                _MGroupList = value;

                OnPropertyChanged("MGroupList");
            }
        }

        public ObservableCollection<TDivision> BranchList
        {
            get
            {
                return _BranchList;
            }
            set
            {
                _BranchList = value;

                OnPropertyChanged("BranchList");
            }
        }

        public ObservableCollection<TAcList> CashAccountList
        {
            get
            {
                return _cashaccountselection;
            }
            set
            {
                _cashaccountselection = value;

                OnPropertyChanged("CashAccountList");
            }
        }

        public ObservableCollection<Account> AccountList
        {
            get
            {
                return _AccountList;
            }
            set
            {
                _AccountList = value;

                OnPropertyChanged("AccountList");
            }
        }

        public List<MenuItem> rvContextMenu { get { return _rvContextMenu; } set { _rvContextMenu = value; OnPropertyChanged("rvContextMenu"); } }

        public ObservableCollection<ItemCategory> ItemCatagoryList
        {
            get
            {
                return _itemcatagory;
            }
            set
            {
                _itemcatagory = value;
                OnPropertyChanged("ItemCatagoryList");
            }
        }




        /// <summary>
        /// Computed on every read from PTypeList, keeping only product types with PTYPEID below 10.
        /// Each read returns a new list, and no notification is raised for it.
        /// </summary>
        public List<ProductType> PTypeStockList
        {
            get
            {
                return PTypeList.Where(x => x.PTYPEID < 10).ToList();
            }
        }

        public ObservableCollection<ShiftInfo> ShiftInfoList
        {
            get { return _shiftinfolist; }
            set
            {
                _shiftinfolist = value;

                OnPropertyChanged("ShiftInfoList");
            }
        }

        public ObservableCollection<TWarehouse> WareHouseList
        {
            get { return _warehouselist; }
            set
            {
                _warehouselist = value;

                OnPropertyChanged("WareHouseList");
            }
        }




        public ObservableCollection<CostCenterCheck> CostCenterList
        {
            get { return _costcenterlist; }
            set
            {
                _costcenterlist = value;
                OnPropertyChanged("CostCenterList");
            }
        }

        public ObservableCollection<TSubLedger> SubLedgerList
        {
            get { return _SubLedgerlist; }
            set
            {
                _SubLedgerlist = value;

                OnPropertyChanged("SubLedgerList");
            }
        }

        public ObservableCollection<Area> PartyAreaList
        {
            get { return _PartyAreaList; }
            set
            {
                _PartyAreaList = value;

                OnPropertyChanged("PartyAreaList");
            }
        }

        public ObservableCollection<PartyCategory> PartyCategoryList
        {
            get { return _PartyCategoryList; }
            set
            {
                _PartyCategoryList = value;

                OnPropertyChanged("PartyCategoryList");
            }
        }

        public ObservableCollection<VoucherSeries> JVSeriesList
        {
            get { return _JVSeriesList; }
            set
            {
                _JVSeriesList = value;

                OnPropertyChanged("JVSeriesList");
            }
        }



        public ObservableCollection<TSettlementMode> SettlementModeList
        {
            get { return _SettlementModeList; }
            set
            {
                _SettlementModeList = value;

                OnPropertyChanged("SettlementModeList");
            }
        }



        #endregion


        /// <summary>
        /// Report parameter details, visible only inside the assembly and without change
        /// notification.
        /// </summary>
        internal List<ReportDetail> Parameters { get; set; }
        #endregion


        /// <summary>
        /// Builds a new RelayCommand around DrillToVoucher on every read instead of caching one
        /// instance.
        /// </summary>
        public RelayCommand DrillToVoucherCommand
        {
            get
            {
                return new RelayCommand(DrillToVoucher);
            }
        }

        /// <summary>
        /// Get-only auto-property, so it can only be assigned in a constructor of this class.
        /// </summary>
        public RelayCommand DrillToLedgerCommand { get; }

        /// <summary>
        /// Settable command slots that stay null until assigned; they raise no notification when
        /// replaced.
        /// </summary>
        public RelayCommand FormatCommand { get; set; }

        public RelayCommand PrintPreviewCommand { get; set; }

        public RelayCommand SelectionCommand { get; set; }

        public RelayCommand SaveToExcelCommand { get; set; }
        public RelayCommand FontSetupCommand { get; set; }

        /// <summary>
        /// Like DrillToVoucherCommand, wraps ExportToPDF in a fresh RelayCommand on each read.
        /// </summary>
        public RelayCommand SaveToPDF
        {
            get
            {
                return new RelayCommand(ExportToPDF);
            }
        }
    }
}
