/*
 * Builds the report selection screen from a report master record. It first chooses a starting date
 * range, then reads the master's JSON settings: fixed parameters, checkbox and option definitions,
 * and the alternative procedure names. Next it loads the stored procedure's parameters and lists,
 * creates the UI commands and sets ledger defaults. The order matters: date presets run before
 * anything else, and parameters are loaded before GetAllList. If the OPTION1_PROC JSON cannot be
 * parsed, a message box is shown and the constructor returns early, so the later setup, including
 * the commands, is not done.
 */
using ExcelDataReader;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using POS.Models;
using POS.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Linq;
using System.Printing;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {
        HeaderFooterList HF = new HeaderFooterList();
        private decimal _D1 = 15, _D2 = 30, _D3 = 45, _D4 = 60, _D5 = 75, _D6 = 90;

        string errorString = "";

        public string USER { get; set; } = "%"; // null not accepted by SP, so set to '%'.
        private string _SALESTERMINAL = "%";
        public int GroupLevel { get; set; } = 2;
        private string _PTYPE = "100";
        private byte _ReportOption = 1;
        private byte _ReportFormart = 1;

        private bool _itemwise = true;

        private string _Date3 = "02/12/2016";

        private string _WiseName = "ITEM";
        private bool _CheckNonTree = true;
        private bool _ADCheck = true;
        public string CUSTOMER_ACID { get; set; } = "%";

        public string CUSTOMER { get; set; } = "%";

        private bool _EnableCanReprotLoad = true;

        DateTime _FBDATE = new DateTime(2013, 6, 15);

        string _SALESMODE = "All";

        public ReportSelectionViewModel(ViewModel.ReportMasters rptMaster, LayoutDocumentPane ldp, object dialogWindow, bool isCloning = false)
        {
            // DateTime.Today has a zero time of day, so both time bounds start at midnight of the
            // current day.
            TIME1 = TIME2 = DateTime.Today;
            reportMaster = rptMaster;
            // Once today is past the end of the current fiscal year, the master's DateRange is
            // ignored and the year preset runs with a null argument instead.
            if (DateTime.Today > ImsPosLibraryCore.Helper.GlobalClass.CurFiscalYear.EndDate)
            {
                ExecuteDateSelectionThisYear(null);
            }
            else
            {
                // Only "Weekly", "Monthly" and "Yearly" pick a preset. Any other text, including
                // null (which a string switch sends to default), makes the range a single day,
                // today to today.
                switch (reportMaster.DateRange)
                {
                    case "Weekly":
                        ExecuteDateSelectionThisWeek(reportMaster.DateRange);
                        break;
                    case "Monthly":
                        ExecuteDateSelectionThisMonth(reportMaster.DateRange);
                        break;
                    case "Yearly":
                        ExecuteDateSelectionThisYear(reportMaster.DateRange);
                        break;
                    default:
                        DATE1 = DateTime.Today;
                        DATE2 = DateTime.Today;
                        break;
                }
            }

            // These locals shadow the properties of the same name; later code deliberately reads
            // this.ReportName and this.ProcName where it needs the properties.
            string ReportName = reportMaster.REPORTNAME, ProcName = reportMaster.PROCNAME, dynamicsParam = reportMaster.OPTION1_PROC;

            LDP = ldp;
            // A direct cast, so an argument that is not a Window throws InvalidCastException,
            // while null passes through as null.
            DialogWindow = (Window)dialogWindow;
            CheckCostCenterVisibility = true;

            ReportFields.ReportName = ReportName;

            this.ReportName = ReportName;

            #region Dynamic Report Params
            // Each JSON array element must carry PROPNAME and VALUE keys, and values are stored as
            // their string form: [{"PROPNAME":"A","VALUE":1}] gives "A" -> "1". A missing key
            // throws KeyNotFoundException, and a repeated PROPNAME throws ArgumentException from
            // Dictionary.Add.
            fixedReportParams = new Dictionary<string, object>();
            if (!String.IsNullOrEmpty(rptMaster.FixedReportParameters))
            {
                List<Dictionary<string, object>> fixedParams = Newtonsoft.Json.JsonConvert.
                    DeserializeObject<List<Dictionary<string, object>>>(rptMaster.FixedReportParameters).ToList();

                foreach (var frp in fixedParams)
                {
                    string key = frp["PROPNAME"].ToString();
                    string value = frp["VALUE"].ToString();
                    fixedReportParams.Add(key, value);
                }
            }

            ChkParams = new ObservableCollection<ReportCheckBox>();
            if (!String.IsNullOrEmpty(rptMaster.CHK_JSON))
            {
                // The regex deletes runs of bare line feeds that do not follow a carriage return,
                // so "a\n\nb" becomes "ab" while "a\r\nb" is left alone. Entries without a
                // ParamenterName fall back to their Name.
                List<ReportCheckBox> RCHKPARAMS = JsonConvert.DeserializeObject<List<ReportCheckBox>>(Regex.Replace(rptMaster.CHK_JSON, @"(?<!\r)\n+", ""));
                RCHKPARAMS.ForEach(x =>
                {
                    if (x.ParamenterName == null)
                        x.ParamenterName = x.Name;
                });

                if (RCHKPARAMS != null)
                    ChkParams = new ObservableCollection<ReportCheckBox>(RCHKPARAMS);
            }

            OptParams = new ObservableCollection<ReportOptions>();
            // With empty or null OPT_JSON, or JSON that deserializes to null, OptParams stays the
            // empty collection created above.
            if (!String.IsNullOrEmpty(rptMaster.OPT_JSON))
            {
                List<ReportOptions> ROPTPARAMS = JsonConvert.DeserializeObject<List<ReportOptions>>(rptMaster.OPT_JSON);

                if (ROPTPARAMS != null)
                    OptParams = new ObservableCollection<ReportOptions>(ROPTPARAMS);
            }
            #endregion

            //Header and Footer Initialiazation
            HF.HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = this.ReportName, FontSize = 25, FontWeight = "Bold" });

            Default_Proc = ProcName;

            #region ContextMenuDynamics
            ContextMenuRepository _ContextMenuRepository = new ContextMenuRepository();
            // The menu is looked up by report name and given this view model and the pane, so it
            // must be built after ReportName and LDP are set.
            rvContextMenuDynamics = _ContextMenuRepository.GetContextMenu(this.ReportName, this, LDP);
            #endregion

            // This tests the ProcName property, not the local copied from the master. The
            // alternative procedure names are parsed only when that property is blank and the
            // master supplies OPTION1_PROC JSON.
            if (string.IsNullOrWhiteSpace(this.ProcName) && !String.IsNullOrEmpty(dynamicsParam))
            {
                try
                {
                    // Through a dynamic JObject, a key absent from the JSON reads as null, so the
                    // matching Option1 property is left null rather than throwing.
                    dynamic o1 = JObject.Parse(dynamicsParam);
                    Option1_SummaryProc = (string)o1.SUMMARY;
                    Option1_DetailProc = (string)o1.DETAIL;
                    Option1_TreeFormatProc = (string)o1.TREE;
                    Option1_NonTreeFormatProc = (string)o1.NONTREE;
                    Option1_ShowAgingProc = (string)o1.SHOWAGING;
                    Option1_WithoutAgingProc = (string)o1.NONAGING;
                    Option1_BarcodeWiseProc = (string)o1.BCODECOMPULSORY;
                    Option1_WithoutBarcodeProc = (string)o1.BCODENOTCOMPULSORY;
                    Option1_AllGroupWise = (string)o1.ALLGROUP;
                    Option1_PartyWise = (string)o1.ALLPARTY;
                    Option1_WITHOUTCOSTING_CATAGORYWISE = (string)o1.WITHOUTCOSTING_CATAGORYWISE;
                    Option1_WITHOUTCOSTING_ITEMWISE = (string)o1.WITHOUTCOSTING_ITEMWISE;
                    Option1_WITHOUTCOSTING_MGROUPWISE = (string)o1.WITHOUTCOSTING_MGROUPWISE;
                    Option1_WITHCOSTING_CATAGORYWISE = (string)o1.WITHCOSTING_CATAGORYWISE;
                    Option1_WITHCOSTING_ITEMWISE = (string)o1.WITHCOSTING_ITEMWISE;
                    Option1_WITHCOSTING_MGROUPWISE = (string)o1.WITHCOSTING_MGROUPWISE;

                    Option1_BS_NONTREE = (string)o1.BS_NONTREE;
                    Option1_BS_TREE = (string)o1.BS_TREE;
                    Option1_AD_NONTREE = (string)o1.AD_NONTREE;
                    Option1_AD_TREE = (string)o1.AD_TREE;
                    Option1_EXCLUDE_VAT = (string)o1.EXCLUDE_VAT;
                    Option1_INCLUDE_VAT = (string)o1.INCLUDE_VAT;
                }
                catch (Exception ex)
                {
                    // Shows the inner exception's message when there is one, otherwise the
                    // exception's own, under the caption "OnOption1Proc".
                    MessageBox.Show((ex.InnerException ?? ex).Message, "OnOption1Proc");
                    return;
                }
            }


            // The first lookup passes an empty procedure argument; a second lookup with the stored
            // procedure follows only when this one yields no parameters.
            GetSPParameters(ReportName, "");
            // A report never run before has no REPORTDETAILS rows yet: they are seeded from its
            // procedure's parameters, so its lists (e.g. the divisions) are there on first open.
            if (Parameters.Count == 0)
                GetSPParameters(ReportName, GetStoredProcedure());

            GetAllList();
            #region ContextMenu 
            rvContextMenu = new List<System.Windows.Controls.MenuItem>();
            #endregion
            // The three date selection commands wrap the same methods used above for the initial
            // range, so clicking them reapplies a preset with the command parameter.
            DrillToLedgerCommand = new RelayCommand(DrillToLedger);
            PrintPreviewCommand = new RelayCommand(ShowPrintPreview);
            PrintCommand = new RelayCommand(PrintReport);
            SelectionCommand = new RelayCommand(ExecuteSelectionCommand);
            SaveToExcelCommand = new RelayCommand(ExecuteSaveToExcelCommand);
            FontSetupCommand = new RelayCommand(ExecuteFontSetup);
            DateSelectionThisWeek = new RelayCommand(ExecuteDateSelectionThisWeek);
            DateSelectionThisMonth = new RelayCommand(ExecuteDateSelectionThisMonth);
            DateSelectionThisYear = new RelayCommand(ExecuteDateSelectionThisYear);
            FormatCommand = new RelayCommand(ShowFormatWindow);

            #region lECDGER vOUCHER
            // A fixed list of three voucher type names, held in this order.
            VoucherTypeNameList = new ObservableCollection<string>();
            VoucherTypeNameList.Add("Expenses Voucher");
            VoucherTypeNameList.Add("Income & Expenses Voucher");
            VoucherTypeNameList.Add("Income Voucher");
            #endregion

            // The ledger account starts with TYPE "A", and the ledger type list starts empty.
            LAccount = new Account() { TYPE = "A" };
            LedgerTypelist = new ObservableCollection<Account>();

            // Default selections: journal vouchers, all items and all main groups checked, with
            // the numeric ledger, narration and mode flags set to 1.
            CheckJournalVoucher = true;
            CheckAll = true;
            CheckAllMGroup = true;

            InSingleLedger = 1;

            BottomNarration = 1;
            IsAccountLedger = 1;

            RMODE = 1;

            // Upper-casing makes the comparison case-insensitive. The two group ledger reports
            // load the account tree and differ only in the first argument: true for party groups,
            // false for account groups.
            if (ReportName.ToUpper() == "PARTY GROUP LEDGER")
            {
                LoadTreeForAccount(true, true);
            }
            else if (ReportName.ToUpper() == "ACCOUNT GROUP LEDGER")
            {
                LoadTreeForAccount(false, true);
            }

            // The day start date control is shown only when compulsory day end is enabled, that
            // is, the setting equals 1.
            if (GlobalSetting.EnableCompulsoryDayEnd == 1)
            {
                DayStartDateVisibility = true;
            }
            // Change notification is raised for a new screen but skipped when the instance is
            // built as a clone.
            if (!isCloning)
                SetPropertyChanged();

        }

        /// <summary>
        /// A separate builder per instance holds the text gathered for print preview.
        /// </summary>
        private StringBuilder sbforPrintPreview = new StringBuilder();
        private byte _SHOWVALUATIONRATE = 1;
    }
}
