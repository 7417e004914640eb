/*
 * Holds the filter and option values that a report selection screen binds to, and turns several of
 * them into filter strings such as a LIKE condition or the "%" wildcard. Most properties store a
 * value and raise a change notification. Many string filters fall back to "%" when unset, so an
 * untouched filter matches everything. Several getters compute their result from the report name
 * and option flags and write it back to their field. Some setters update other state: a division
 * rebuilds the warehouse list, a voucher group rebuilds the voucher type list, an attribute name
 * reloads attribute values, and a number builds a voucher code. Getters that read the report name
 * depend on it being set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using ImsPosLibraryCore.Models;
using ImsPosLibraryCore.Helper;
using POS.Models;
using System.Windows;
using NLog;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using NPOI.HPSF;
using Syncfusion.UI.Xaml.Grid;
using POS.ViewModel;
using Dapper;
using System.Windows.Threading;
using Syncfusion.Pdf.Graphics;
using System.ComponentModel;
using Syncfusion.XlsIO;
using NPOI.POIFS.Storage;
using System.Data.SqlClient;
using NPOI.DDF;
using Xceed.Wpf.AvalonDock;

namespace POS
{
    public partial class ReportSelectionViewModel : ImsPosLibrary.Helpers.BaseViewModelWithTree
    {
        private DataTable _ReportSourceDataTable;
        /// <summary>
        /// Only replacing the whole table raises the notification. Adding, removing or editing rows
        /// inside the current table does not, so bound views that rely on this property alone will
        /// not be told of those changes.
        /// </summary>
        public DataTable ReportSourceDataTable
        {
            get { return _ReportSourceDataTable; }
            set
            {
                _ReportSourceDataTable = value;
                OnPropertyChanged("ReportSourceDataTable");
            }
        }
        private int _leadtime;
        public int LeadTime
        {
            get { return _leadtime; }
            set
            {
                _leadtime = value;
                OnPropertyChanged("LeadTime");
            }
        }
        private decimal _TextBoxValue;
        /// <summary>
        /// The setter also builds VCHR by prefixing the number with a code chosen by report name.
        /// For example, 15 under "Costing Report" gives "PI15", and 15 under "Journal Book" gives
        /// "JV15". For any other report VCHR keeps whatever it held before. decimal.ToString keeps
        /// the value's scale and uses the current culture, so 15.0 gives "PI15.0". The first test
        /// reads ReportFields.ReportName and the second reads ReportName, so both must carry the
        /// expected name for the matching prefix to apply.
        /// </summary>
        public decimal TextBoxValue
        {
            get { return _TextBoxValue; }
            set
            {
                if (ReportFields.ReportName == "Costing Report")
                {
                    // VCHR is an auto-property with no notification, so anything bound to it is
                    // not refreshed by this assignment.
                    VCHR = "PI" + value.ToString();
                }
                else if (ReportName == "Journal Book")
                {
                    VCHR = "JV" + value.ToString();
                }
                _TextBoxValue = value;
                OnPropertyChanged("TextBoxValue");
            }
        }
        private decimal _TextBoxValue1;
        /// <summary>
        /// Mirrors TextBoxValue for the second voucher code VCHR1, but only under "Journal Book".
        /// For example, 20 gives "JV20". Under any other report VCHR1 is left unchanged.
        /// </summary>
        public decimal TextBoxValue1
        {
            get { return _TextBoxValue1; }
            set
            {
                if (ReportName == "Journal Book")
                {
                    VCHR1 = "JV" + value.ToString();
                }
                _TextBoxValue1 = value;
                OnPropertyChanged("TextBoxValue1");
            }
        }

        private bool _IsCheckedCostCenterName;
        public bool IsCheckedCostCenterName
        {
            get { return _IsCheckedCostCenterName; }
            set
            {
                _IsCheckedCostCenterName = value; OnPropertyChanged("IsCheckedCostCenterName");
                // The hook runs after the notification, so bound views already show the new value
                // when it executes.
                OnChangeIsCheckedCostCenterName();
            }
        }
        /// <summary>
        /// Returns "%" when no attribute name is chosen. Otherwise it returns a condition of the
        /// form Name LIKE 'Value', with each part passed through GlobalClass.SqlSafeString. A null
        /// AttributeValue becomes "%" before that call, so a chosen name with no value matches any
        /// value of that attribute. Because the text is rebuilt on every read, it always reflects
        /// the current name and value.
        /// </summary>
        public string ATTRIBUTE
        {
            get { return string.IsNullOrEmpty(AttributeName) ? "%" : GlobalClass.SqlSafeString(AttributeName, true) + " LIKE '" + GlobalClass.SqlSafeString(AttributeValue ?? "%", false) + "'"; }
        }

        private string _AttributeName;
        public string AttributeName
        {
            get { return _AttributeName; }
            set
            {
                _AttributeName = value;
                OnPropertyChanged("AttributeName");
                // Reloading the choices after every name change keeps AttributeList in step with
                // the chosen attribute. AttributeValue is not cleared here, so a value picked for
                // the previous attribute stays in place until replaced.
                GetAttributeList();
            }
        }

        private string _AttributeValue;
        public string AttributeValue
        {
            get { return _AttributeValue; }
            set { _AttributeValue = value; OnPropertyChanged("AttributeValue"); }
        }

        private List<string> _AttributeList;
        public List<string> AttributeList
        {
            get { return _AttributeList; }
            set { _AttributeList = value; OnPropertyChanged("AttributeList"); }
        }
        private object _SelectedItem;
        public object SelectedItem
        {
            get { return _SelectedItem; }
            set { _SelectedItem = value; OnPropertyChanged("SelectedItem"); }
        }
        private Account _SelectedItemTree;
        public Account SelectedItemTree
        {
            get { return _SelectedItemTree; }
            set
            {
                _SelectedItemTree = value;
                OnPropertyChanged("SelectedItemTree");
            }
        }

        private Account _LAccount;
        public Account LAccount
        {
            get { return _LAccount; }
            set
            {
                _LAccount
                    = value;
                OnPropertyChanged("LAccount");
            }
        }

        /// <summary>
        /// D1 to D6 share the same store-and-notify pattern and hold no logic of their own.
        /// </summary>
        public decimal D1
        {
            get { return _D1; }
            set { _D1 = value; OnPropertyChanged("D1"); }
        }

        public decimal D2
        {
            get { return _D2; }
            set { _D2 = value; OnPropertyChanged("D2"); }
        }

        public decimal D3
        {
            get { return _D3; }
            set { _D3 = value; OnPropertyChanged("D3"); }
        }

        public decimal D4
        {
            get { return _D4; }

            set { _D4 = value; OnPropertyChanged("D4"); }
        }

        public decimal D5
        {
            get { return _D5; }
            set { _D5 = value; OnPropertyChanged("D5"); }
        }

        public decimal D6
        {
            get { return _D6; }
            set { _D6 = value; OnPropertyChanged("D6"); }
        }

        private decimal _Amount;
        public decimal AMOUNT
        {
            get { return _Amount; }
            set { _Amount = value; OnPropertyChanged("AMOUNT"); }
        }

        private string _VNO1;
        public string VNO1
        {
            get { return _VNO1; }
            set
            {
                _VNO1 = value;
                OnPropertyChanged("VNO1");
            }
        }

        private string _VNO2;
        public string VNO2
        {
            get { return _VNO2; }
            set
            {
                _VNO2 = value;
                OnPropertyChanged("VNO2");
            }
        }

        /// <summary>
        /// Auto-property without notification: code that changes Actype after binding will not
        /// refresh the view.
        /// </summary>
        public string Actype { get; set; }

        private string _ReportOptionSelection;
        private string _SHIFTNAME;
        private string _SUPPLIER_ACID;
        private string _Hourly;
        private string _MENUCAT;
        private string _suppilername;
        /// <summary>
        /// These collections are exposed without notification on replacement. Changes to their
        /// contents still reach the view through ObservableCollection, but assigning a new
        /// collection does not.
        /// </summary>
        public ObservableCollection<ReportCheckBox> ChkParams { get; set; }
        public ObservableCollection<ReportOptions> OptParams { get; set; }

        private string _MGROUP;
        private string _PLEDGER_ACID;

        private string _ACID;
        private string _DISRATE;
        private string _FX_DebtorOrCreditor;
        /// <summary>
        /// The getter overrides the stored account for three reports. "Cash Book Report" with the
        /// consolidated box checked gives "%", and "Sales Report-Aggregated" gives "%". "Suppiler
        /// VS Analysis Report" gives "UNKNOWN SUPPLIER" and also sets _flag to 1. The forced value
        /// is written into _ACID, so it stays there after the read even if the report changes,
        /// until the setter assigns a new one. Reading this property can therefore change state,
        /// and no notification accompanies that change.
        /// </summary>
        public string ACID
        {
            get
            {
                if (ReportFields.ReportName == "Cash Book Report" && ConsoldatedCashBookCheack == true)
                {
                    _ACID = "%";
                }
                if (ReportFields.ReportName == "Sales Report-Aggregated")
                {
                    _ACID = "%";
                }
                if (ReportFields.ReportName == "Suppiler VS Analysis Report")
                {
                    _ACID = "UNKNOWN SUPPLIER";
                    _flag = 1;
                }
                return _ACID;
            }
            set
            {
                _ACID = value;
                OnPropertyChanged("ACID");
            }
        }

        private string _CASH_ACID;
        private string _SLACID;
        private string _MLACID;
        private string _COSTCENTER;
        private string _ALL_ACID;
        public string ALL_ACID
        {
            get
            {
                return _ALL_ACID;
            }
            set
            {
                _ALL_ACID = value;
                OnPropertyChanged("ALL_ACID");
            }
        }
        /// <summary>
        /// Same consolidation rule as ACID: for a consolidated "Cash Book Report" the getter forces
        /// "%" and stores it in _CASH_ACID, replacing any cash account chosen earlier.
        /// </summary>
        public string CASH_ACID
        {
            get
            {
                if (ReportFields.ReportName == "Cash Book Report" && ConsoldatedCashBookCheack == true)
                {
                    _CASH_ACID = "%";
                }
                return _CASH_ACID;
            }
            set
            {
                _CASH_ACID = value;
                OnPropertyChanged("CASH_ACID");
            }
        }

        /// <summary>
        /// Read on every access from the current fiscal year in GlobalClass. No notification is
        /// raised when that year changes, so bindings show the value read at bind time.
        /// </summary>
        public string FYID
        {
            get
            {
                return GlobalClass.CurFiscalYear.PhiscalID;
            }
        }

        /// <summary>
        /// Cost centers ticked in the list win: any non-empty result from GetCostCentersChecked is
        /// returned as is. Otherwise the stored value is normalized by report mode. An empty or "%"
        /// value becomes "" for summary reports, and an empty value becomes "%" for other reports.
        /// Trace: null with summary gives "", null without summary gives "%", "%" with summary
        /// gives "", and "%" without summary stays "%". A specific code such as "C1" is returned
        /// unchanged. The normalized value is written back to _COSTCENTER.
        /// </summary>
        public string CostCenter
        {
            get
            {
                var returnVal = GetCostCentersChecked();
                if (returnVal != "")
                {
                    return returnVal;
                }

                if (String.IsNullOrEmpty(_COSTCENTER) || _COSTCENTER == "%")
                {
                    if (this.CheckSummaryReport == true)
                    {
                        _COSTCENTER = "";
                    }
                }
                if (String.IsNullOrEmpty(_COSTCENTER) && this.CheckSummaryReport == false)
                { _COSTCENTER = "%"; }

                return _COSTCENTER;
            }
            set { _COSTCENTER = value; OnPropertyChanged("COSTCENTER"); }
        }

        private void OnChangeIsCheckedCostCenterName()
        {

        }

        private string _DIVISION;
        public string DIVISION
        {
            // The getter replaces a null division with "%" and stores it, so the first read also
            // initializes the field.
            get { if (_DIVISION == null) { _DIVISION = "%"; } return _DIVISION; }
            set { _DIVISION = value;
                // "All" from the selector is turned into the wildcard before filtering, so
                // filtering and later reads both see "%".
                if(_DIVISION== "All")
                {
                    _DIVISION = @"%";
                }
                // Rebuilds WareHouseList from AllWarehouseList, which must already be loaded. A
                // warehouse is kept when its DIVISION contains the selected division as an
                // ordinal, case-sensitive substring, or when its DIVISION is null. For "%" the
                // search text is "", which every string contains, so all warehouses are kept.
                // Selecting "Main" would keep both "Main" and "Main Branch". WAREHOUSE itself is
                // not reset, so a previous choice may no longer appear in the new list.
                WareHouseList = AllWarehouseList.Where(x => x.DIVISION?.Contains(_DIVISION == "%" ? "" : _DIVISION) ?? true).ToObservableCollection(); 
                OnPropertyChanged("DIVISION"); }
        }

        private POS.ViewModel.ProductTreeViewModel _PTreeVM;

        private string _selectedvouchername;
        /// <summary>
        /// Choosing "Expenses Voucher" or "Income Voucher" builds a fresh list of four voucher
        /// types for that group and assigns it to VOUCHERTYPELIST. Any other value leaves the
        /// previous type list in place. SelectedVoucherType is not cleared when the group changes.
        /// </summary>
        public string SelctedVoucherName
        {
            get { return _selectedvouchername; }
            set
            {
                _selectedvouchername = value;
                if (value == "Expenses Voucher")
                {
                    ExpensesVoucherList = new ObservableCollection<string>();
                    ExpensesVoucherList.Add("Party Payment Voucher");
                    ExpensesVoucherList.Add("Expenses Voucher");
                    ExpensesVoucherList.Add("Bank Deposit Voucher");
                    ExpensesVoucherList.Add("Cash Transfer Voucher");
                    VOUCHERTYPELIST = ExpensesVoucherList;
                }
                else if (value == "Income Voucher")
                {
                    IncomeVoucherList = new ObservableCollection<string>();
                    IncomeVoucherList.Add("Party Receipt Voucher");
                    IncomeVoucherList.Add("Income Voucher");
                    IncomeVoucherList.Add("Bank Withdraw Voucher");
                    IncomeVoucherList.Add("Cheque Encash Voucher");
                    VOUCHERTYPELIST = IncomeVoucherList;
                }
                OnPropertyChanged("SelctedVoucherName");
            }
        }

        private string _SelectedVoucherType;
        public string SelectedVoucherType
        {
            get { return _SelectedVoucherType; }
            set
            {
                _SelectedVoucherType = value;
                OnPropertyChanged("SelectedVoucherType");
                // TMODE mirrors the last selected voucher type. As an auto-property it raises no
                // notification of its own.
                try { TMODE = value; } catch { }
            }
        }

        private string _WAITER;
        public string WAITER
        {
            get { return _WAITER; }
            set
            {
                _WAITER = value;
                OnPropertyChanged("WAITER");
            }
        }

        private string _TBLNAME;
        public string TBLNAME
        {
            get { return _TBLNAME; }
            set
            {
                _TBLNAME = value;
                OnPropertyChanged("TBLNAME");
            }
        }

        private string _TBLGROUP;
        public string TBLGROUP
        {
            get { return _TBLGROUP; }
            set
            {
                _TBLGROUP = value;
                OnPropertyChanged("TBLGROUP");
            }
        }
        private List<string> _WaiterList;
        public List<string> WaiterList
        {
            get { return _WaiterList; }
            set { _WaiterList = value; OnPropertyChanged("WaiterList"); }
        }

        private List<string> _TableList;
        public List<string> TableList
        {
            get { return _TableList; }
            set { _TableList = value; OnPropertyChanged("TableList"); }
        }
        private List<string> _TableGroupList;
        public List<string> TableGroupList
        {
            get { return _TableGroupList; }
            set { _TableGroupList = value; OnPropertyChanged("TableGroupList"); }
        }

        public string TMODE { get; set; }

        private string _SETTLEMENTMODE;
        private string _VTYPE;
        private string _salesMan;
        private string _WISE;
        private string _SaveMessage;
        private bool _CHKSHOWTIMEWISE;
        private bool _CHKINCLUDESALESRETURN;
        public string SHIFTNAME
        {
            get { return _SHIFTNAME; }
            set { _SHIFTNAME = value; OnPropertyChanged("SHIFTNAME"); }
        }


        public string SLACID
        {
            get { return _SLACID; }
            set
            {
                _SLACID = value; OnPropertyChanged("SLACID");
            }
        }

        public string SUPPLIER_ACID
        {
            // Lazy wildcard default: a null field becomes "%" on first read and is stored.
            // Assigning null later resets it to "%" on the next read, while an empty string is
            // kept as is. WAREHOUSE, WAREHOUSETO, WAREHOUSEFROM, Batch, AdjustmentBatch, JVSERIES,
            // PATH and SETTLEMENTMODE follow the same rule.
            get { if (_SUPPLIER_ACID == null) { _SUPPLIER_ACID = "%"; } return _SUPPLIER_ACID; }
            set { _SUPPLIER_ACID = value; OnPropertyChanged("SUPPLIER_ACID"); }
        }
        public string SuppilerName
        {
            get { return _suppilername; }
            set
            {
                _suppilername = value;
                OnPropertyChanged("SuppilerName");
            }
        }
        public string Hourly
        {
            get { return _Hourly; }
            set { _Hourly = value; OnPropertyChanged("Hourly"); }
        }

        private string _WAREHOUSE;
        private string _WAREHOUSETO;
        private string _WAREHOUSEFROM;

        public string WAREHOUSE
        {
            get { if (_WAREHOUSE == null) { _WAREHOUSE = "%"; } return _WAREHOUSE; }
            set { _WAREHOUSE = value; OnPropertyChanged("WAREHOUSE"); }
        }

        public string WAREHOUSETO
        {
            get { if (_WAREHOUSETO == null) { _WAREHOUSETO = "%"; } return _WAREHOUSETO; }
            set { _WAREHOUSETO = value; OnPropertyChanged("WAREHOUSETO"); }
        }

        public string WAREHOUSEFROM
        {
            get { if (_WAREHOUSEFROM == null) { _WAREHOUSEFROM = "%"; } return _WAREHOUSEFROM; }
            set { _WAREHOUSEFROM = value; OnPropertyChanged("WAREHOUSEFROM"); }
        }

        private string _ReportName;
        public string WiseName
        {
            get { return _WiseName; }
            set { _WiseName = value; OnPropertyChanged("WiseName"); }
        }

        private string _Batch;
        private string _AdjustmentBatch;

        public string Batch
        {
            get { if (_Batch == null) { _Batch = "%"; } return _Batch; }
            set { _Batch = value; OnPropertyChanged("Batch"); }
        }

        public string AdjustmentBatch
        {
            get { if (_AdjustmentBatch == null) { _AdjustmentBatch = "%"; } return _AdjustmentBatch; }
            set { _AdjustmentBatch = value; OnPropertyChanged("AdjustmentBatch"); }
        }


        private string _MEMID;
        public string MEMID
        {
            get { return _MEMID; }
            set { _MEMID = value; OnPropertyChanged("MEMID"); }
        }

        public string MENUCAT
        {
            // Unlike the other wildcard defaults, this getter returns "%" for null without storing
            // it, so _MENUCAT stays null until a value is set.
            get { return _MENUCAT ?? "%"; }
            set { _MENUCAT = value; OnPropertyChanged("MENUCAT"); }
        }

        public string MGROUP
        {
            get { return _MGROUP; }
            set { _MGROUP = value; OnPropertyChanged("MGROUP"); }
        }

        private string _MCODE;
        public string MCODE
        {
            get { return _MCODE; }
            set { _MCODE = value; OnPropertyChanged("MCODE"); }
        }

        public string MLACID
        {
            get { return _MLACID; }
            set { _MLACID = value; OnPropertyChanged("MLACID"); }
        }


        public string VCHR { get; set; }
        public string VCHR1 { get; set; }

        private string _BARCODE;
        private string _JVSERIES;
        private string _SERIES;
        private string _PATH;
        private string _PRODUCT;

        public string BARCODE
        {
            get { return _BARCODE; }
            set { _BARCODE = value; OnPropertyChanged("BARCODE"); }
        }

        public string JVSERIES
        {
            get { if (_JVSERIES == null) { _JVSERIES = "%"; } return _JVSERIES; }
            set { _JVSERIES = value; OnPropertyChanged("JVSERIES"); }
        }

        public string SERIES
        {
            // Defaults to an empty string rather than "%", so an unset series does not become the
            // wildcard that the other filters fall back to.
            get { if (_SERIES == null) { _SERIES = ""; } return _SERIES; }
            set { _SERIES = value; OnPropertyChanged("SERIES"); }
        }

        public string PATH
        {
            get { if (_PATH == null) { _PATH = "%"; } return _PATH; }
            set { _PATH = value; OnPropertyChanged("PATH"); }
        }



        private ObservableCollection<MenuItem> _majorgrouplist = new ObservableCollection<MenuItem>();

        private ObservableCollection<Account> _ledgeracnamelist;

        public ObservableCollection<ImsPosLibraryCore.Models.TAcList> _CustomerList;
        private ObservableCollection<TSalesTerminal> _SalesTerminalList;


        private ObservableCollection<ShiftInfo> _shiftinfolist = new ObservableCollection<ShiftInfo>();

        private ObservableCollection<TAcList> _suppilerlist;
        private ObservableCollection<string> _VOUCHERTYPELIST;
        private ObservableCollection<ItemCategory> _itemcatagory;


        private ObservableCollection<Account> _AccountList;
        private ObservableCollection<Account> _partyledgerlist;
        private ObservableCollection<TSubLedger> _SubLedgerlist;
        private ObservableCollection<TMenuitem> _MGroupList;
        private ObservableCollection<CostCenterCheck> _costcenterlist;


        private ObservableCollection<TDivision> _BranchList;
        private ObservableCollection<TWarehouse> _warehouselist;
        private ObservableCollection<TAcList> _cashaccountselection;
        private ObservableCollection<Account> _AccountLedgerList;
        List<TDivision> _DivisionList;

        /// <summary>
        /// Chooses the product filter by the first option flag that is true, in the order item,
        /// category, group. Item returns MCODE, category returns MENUCAT (already "%" when unset)
        /// and group returns MGROUP. With no flag set it returns "%". MCODE and MGROUP have no
        /// default, so item or group mode with nothing picked yields null. The property is
        /// read-only and raises no notification, so views bound to it do not update when the flags
        /// change.
        /// </summary>
        public string PRODUCT
        {
            get
            {
                if (this.checkItemWise == true)
                {
                    _PRODUCT = this.MCODE;
                }
                else if (this.checkCatagoryWise == true)
                {
                    _PRODUCT = this.MENUCAT;
                }
                else if (this.checkGroupWise == true)
                {
                    _PRODUCT = this.MGROUP;
                }
                else
                {
                    _PRODUCT = "%";
                }
                return _PRODUCT;
            }
        }

        public string SETTLEMENTMODE
        {
            get { if (_SETTLEMENTMODE == null) { _SETTLEMENTMODE = "%"; } return _SETTLEMENTMODE; }
            set { _SETTLEMENTMODE = value; OnPropertyChanged("SETTLEMENTMODE"); }
        }

        List<MenuItem> _rvContextMenu = null;

        private ObservableCollection<object> _RS;
        public ObservableCollection<object> AllVTypeList
        {
            get { return _AllVTypeList; }
            set { _AllVTypeList = value; OnPropertyChanged("AllVTypeList"); }
        }

        private ObservableCollection<string> _AdjustmentBatchList;
        private ObservableCollection<TMenuitem> _MenuList;

        private ObservableCollection<SalesMan> _SalesManList;

        private ObservableCollection<Account> _LedgerTypelist;

        private ObservableCollection<ImsPosLibraryCore.Models.VoucherSeries> _JVSeriesList;

        private ObservableCollection<TSettlementMode> _SettlementModeList;

        private ObservableCollection<object> _AllVTypeList;

        private TMenuitem _SELECTEDMENUITEM;

        public TMenuitem SELECTEDMENUITEM
        {
            get { return _SELECTEDMENUITEM; }
            set { _SELECTEDMENUITEM = value; OnPropertyChanged("SELECTEDMENUITEM"); }
        }

        private ObservableCollection<TMenuitem> _SELECTEDITEMLIST;

        public ObservableCollection<TMenuitem> SELECTEDITEMLIST
        {
            get { return _SELECTEDITEMLIST; }
            set { _SELECTEDITEMLIST = value; OnPropertyChanged("SELECTEDITEMLIST"); }
        }

        private Account _SELECTEDACID;

        public Account SELECTEDACID
        {
            get { return _SELECTEDACID; }
            set { _SELECTEDACID = value; OnPropertyChanged("SELECTEDACID"); }
        }

        private ObservableCollection<Account> _SELECTEDACIDLIST;

        public ObservableCollection<Account> SELECTEDACIDLIST
        {
            get { return _SELECTEDACIDLIST; }
            set { _SELECTEDACIDLIST = value; OnPropertyChanged("SELECTEDACIDLIST"); }
        }


        public string PLEDGER_ACID
        {
            get
            {
                return _PLEDGER_ACID;
            }
            set
            {
                _PLEDGER_ACID = value; OnPropertyChanged("PLEDGER_ACID");
            }
        }

        public string FX_DebtorOrCreditor
        {
            get { return _FX_DebtorOrCreditor; }
            set
            {
                _FX_DebtorOrCreditor = value;
                OnPropertyChanged("FX_DebtorOrCreditor");
            }
        }

        private string _FX_VOUCHER_TYPE;
        public string FX_VOUCHER_TYPE
        {
            get { return _FX_VOUCHER_TYPE; }
            set
            {
                _FX_VOUCHER_TYPE = value;
                OnPropertyChanged("FX_VOUCHER_TYPE");
            }
        }

        private string _OPT_REPORT_TYPE;
        public string OPT_REPORT_TYPE
        {
            get { return _OPT_REPORT_TYPE; }
            set
            {
                _OPT_REPORT_TYPE = value;
                OnPropertyChanged("OPT_REPORT_TYPE");
            }
        }

        private string _PARTYAREA;
        public string PARTYAREA
        {
            get { return _PARTYAREA; }
            set { _PARTYAREA = value; OnPropertyChanged("PARTYAREA"); }
        }

        private ObservableCollection<Account> _PartyGroupList;

        private ObservableCollection<Area> _PartyAreaList;

        private ObservableCollection<ImsPosLibraryCore.Models.PartyCategory> _PartyCategoryList;

        private ObservableCollection<POS.Models.Member> _MemberCollectonList;
        private string _ItemType;
        private ObservableCollection<string> _ItemTypeList;

        private string _PARTYCATEGORY;


        public string PARTYCATEGORY
        {
            get { return _PARTYCATEGORY; }
            set { _PARTYCATEGORY = value; OnPropertyChanged("PARTYCATEGORY"); }
        }

        public string ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; OnPropertyChanged("ItemType"); }
        }

        public string PTYPE
        {
            get { return _PTYPE; }
            set { _PTYPE = value; OnPropertyChanged("PTYPE"); }
        }

        public string SCHEME { get; set; }

        public byte CHK_EXCLUDEVAT { get; set; }

        private ObservableCollection<ImsPosLibraryCore.Models.VoucherSeries> _VSeriesList;
        public ObservableCollection<ImsPosLibraryCore.Models.VoucherSeries> VSeriesList
        {
            get { return _VSeriesList; }
            set
            {
                _VSeriesList = value;
                OnPropertyChanged("VSeriesList");
            }
        }

        private ImsPosLibraryCore.Models.ProductType _ProdType;
        public ImsPosLibraryCore.Models.ProductType ProdType
        {
            get { return _ProdType; }
            set
            {
                _ProdType = value;
            }
        }

        private ObservableCollection<ImsPosLibraryCore.Models.ProductTree> _GroupPathList;
        public ObservableCollection<ImsPosLibraryCore.Models.ProductTree> GroupPathList
        {
            get { return _GroupPathList; }
            set
            {
                _GroupPathList = value;
                OnPropertyChanged("GroupPathList");
            }
        }

        public ObservableCollection<string> UserList { get; set; }

        public Dictionary<string, string> UserDictionary
        {
            // Built anew on every read, mapping each user name to itself. ToDictionary throws
            // ArgumentException on a duplicate name and ArgumentNullException when UserList is
            // null.
            get { return UserList.ToDictionary(x => x, x => x); }
        }

        public Dictionary<string, string> CashAccountDictionary
        {
            // Maps account name to account id, rebuilt on every read. Two accounts with the same
            // ACNAME, or an account with a null ACNAME, make ToDictionary throw.
            get { return CashAccountList.ToDictionary(x => x.ACNAME, x => x.ACID); }
        }

        public bool EnableAdvanceOption
        {
            // True only when the current user's role equals "admin" ignoring case under the
            // current culture, so "Admin" and "ADMIN" also qualify. It is evaluated on each read
            // and never notifies, so a role change is not seen by existing bindings.
            get { return GlobalClass.CurUser.ROLE.Equals("admin", StringComparison.CurrentCultureIgnoreCase); }
        }

        /// <summary>
        /// Returns the label of the first true option flag, in the order Category, Supplier,
        /// Customer, Terminal, Shift, User, Date, Item, and "Group" when none is set. For example,
        /// with both category and item ticked the result is "Category". The getter overwrites the
        /// field on every read, so a value assigned through the setter never comes back.
        /// </summary>
        public string ReportOptionSelection
        {
            get
            {
                if (this.checkCatagoryWise == true)
                {
                    _ReportOptionSelection = "Category";
                }
                else if (this.SuppilerWise == true)
                {
                    _ReportOptionSelection = "Supplier";
                }
                else if (this.CustomerWise == true)
                {
                    _ReportOptionSelection = "Customer";
                }
                else if (this.TerminalWise == true)
                {
                    _ReportOptionSelection = "Terminal";
                }
                else if (this.ShiftWise == true)
                {
                    _ReportOptionSelection = "Shift";
                }
                else if (this.UserWise == true)
                {
                    _ReportOptionSelection = "User";
                }
                else if (this.DateWise == true)
                {
                    _ReportOptionSelection = "Date";
                }
                else if (this.checkItemWise == true)
                {
                    _ReportOptionSelection = "Item";
                }
                else
                {
                    _ReportOptionSelection = "Group";
                }
                return _ReportOptionSelection;
            }
            set { _ReportOptionSelection = value; OnPropertyChanged("ReportOptionSelection"); }
        }

        public string SALESTERMINAL
        {
            get { return _SALESTERMINAL; }
            set { _SALESTERMINAL = value; OnPropertyChanged("SALESTERMINAL"); }
        }

        private List<string> _Columns;

        private string _selectedFindColumn;
        private string _selectedFindCondition;
        private string _FindText;

        /// <summary>
        /// These references to the find grid, preview window, document pane, grid and dialog start
        /// out null and are only usable once assigned.
        /// </summary>
        SfDataGrid sfgridObjectForFind = null;
        PreviewWindow pw = null;
        LayoutDocumentPane LDP = null;
        SfDataGrid grid = null;
        Window DialogWindow = null;

        private ObservableCollection<ImsPosLibraryCore.Models.Product> _PItem;

        private ObservableCollection<Account> _MainLedgerList;
        private string selectedTreeMcode;
        string _SelectedForm;
        string _SelectedAction;

        public string SelectedForm
        {
            get { return _SelectedForm; }
            set
            {
                _SelectedForm = value;
                OnPropertyChanged("SelectedForm");
            }
        }
        public string SelectedAction
        {
            get { return _SelectedAction; }
            set
            {
                _SelectedAction = value;
                OnPropertyChanged("SelectedAction");
            }
        }
        string _SelectedHost;
        public string SelectedHost
        {
            get { return _SelectedHost; }
            set
            {
                _SelectedHost = value;
                OnPropertyChanged("SelectedHost");
            }
        }

        private decimal _OSTOCK;
        private decimal _CSTOCK;

        public POS.ViewModel.ReportMasters reportMaster;
        private Dictionary<string, object> fixedReportParams;

        /// <summary>
        /// The byte and short option fields start at 0, except _IsSingleLedger, which starts at 1.
        /// </summary>
        private byte _DateSelectionOption;
        private byte _SHOWDETAIL = 0;
        private byte _EXNEGETIVE = 0;
        private byte _OPNINGONLY = 0;
        private byte _MergeVatAc = 0;
        private short _IsSingleLedger = 1;

        /// <summary>
        /// Reading ACID for "Suppiler VS Analysis Report" sets this to 1, and nothing in that
        /// getter sets it back to 0.
        /// </summary>
        private short _flag = 0;

        private int _FROMVNO;
        private int _TOVNO;

        private decimal _ProgressValue;

        private bool _CostCenterCheck;

        private bool _CostCenterSelectionVisibility = false;

        private bool _SHOWSHIFT = false;
        private bool _majorgropwise = false;
        private bool _catagorywise = false;
        private bool _ConsoldatedCashBookCheack;

        private string _ReportConditions;

        private bool _IsDetail;

        private bool _VAT;
        private bool _CheckSummaryReport;
        private bool _CheckShowAging;
        private bool _CheckBarcodeWise;
        private bool _CheckAllMGroup;
        private bool _IgnoreSupplier;

        private byte _HASMULTILEDGER = 0;
        private byte _SHOWPRODUCTDETAIL = 0;
        private byte _SUMMARYREPORT = 0;
        private byte _REPORTBYCOSTCENTER = 0;
        private byte _SHOWINDETAIL = 0;
        private byte _ISPARTYGROUPLEDGER = 0;
        private string _PARENT;
        private string _ACTYPE;
        private int _AGE;

        private string _BILLED;
        private string _DELIVERYTYPE;
        private string _REPORT_TYPE;

        private int _AREA_ID;
        private int _CATEGORY_ID;
        private DateTime _Date1;
        private DateTime _Date2;
        private string _BSDATE1;
        private string _BSDATE2;
        private string _CARDNO;

        /// <summary>
        /// Plain store-and-notify property, kept as a string rather than a DateTime.
        /// </summary>
        public string Date3
        {
            get { return _Date3; }
            set
            {
                _Date3 = value;
                OnPropertyChanged("Date3");
            }
        }
    }

}
