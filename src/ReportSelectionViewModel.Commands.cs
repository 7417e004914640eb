/*
 * Exposes a partial view model's bindable surface for report selection: command properties that
 * bind UI actions to handler methods, and string properties for the report name, company details,
 * conditions and a set of option-specific names. Some commands are built on each read, while
 * others are settable slots left for assignment outside these declarations. Only ReportName and
 * ReportConditions raise change notification, so the other strings reach bindings only as read.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System.Printing;
using System.Data;
using System.Data.SqlClient;
using static POS.MainWindow;
using System.Windows;
using System.Windows.Input;
using ExcelDataReader;
using System.Windows.Xps;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;
using Syncfusion.UI.Xaml.Grid;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using MessageBox = System.Windows.MessageBox;
using RadioButton = System.Windows.Controls.RadioButton;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using System.Windows.Markup;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {

        #region ================================================================================ WPF PROPERTIES

        #region ------------------------------ Commands

        /// <summary>
        /// Each read of these getter-only commands builds a new RelayCommand around the same
        /// handler, so the command a binding holds is not the one a later read returns, though both
        /// run the same method.
        /// </summary>
        public RelayCommand SearchCommand { get { return new RelayCommand(ExecuteSearchCommand); } }
        public RelayCommand SaveAllLedgerCommand { get { return new RelayCommand(ExecuteSaveAllLedger); } }
        /// <summary>
        /// Nothing here assigns these settable commands, so they stay null until set, and setting
        /// one raises no change notification.
        /// </summary>
        public RelayCommand DateSelectionThisWeek { get; set; }
        public RelayCommand DateSelectionThisMonth { get; set; }
        public RelayCommand DateSelectionThisYear { get; set; }
        public RelayCommand AddItemToListCommand { get; set; }
        public RelayCommand RemoveItemFromListCommand { get; set; }
        public RelayCommand RemoveAllItemFromListCommand { get; set; }
        public RelayCommand AddAcidToListCommand { get; set; }
        public RelayCommand RemoveAcidFromListCommand { get; set; }
        public RelayCommand RemoveAllAcidFromListCommand { get; set; }
        public RelayCommand GetItemFromBarcodeCommand { get; set; }
        public RelayCommand FilterAccountListCommand { get; set; }
        public RelayCommand ResetCommand { get { return new RelayCommand(ResetReportParameters); } }
        public RelayCommand ExportFormatCommand { get { return new RelayCommand(ExportFormat); } }
        public RelayCommand ImportFormatCommand { get { return new RelayCommand(ImportFormat); } }
        public RelayCommand DownloadFormatCommand { get { return new RelayCommand(DownloadFormat); } }
        public RelayCommand StockValuationCommand { get { return new RelayCommand(CalculateStockValuation); } }

        #endregion

        #region ------------------------------ Public Members

        /// <summary>
        /// Reads GlobalClass.company on every access rather than caching it, and raises no
        /// notification when the company changes.
        /// </summary>
        public string CompanyName { get { return GlobalClass.company.NAME; } }

        public string CompanyAddress { get { return GlobalClass.company.ADDRESS; } }

        /// <summary>
        /// The notification passes the literal "ReportName", which must match the property name for
        /// bindings to refresh, so a rename has to update the string too.
        /// </summary>
        public string ReportName { get { return _ReportName; } set { _ReportName = value; OnPropertyChanged("ReportName"); } }
        /// <summary>
        /// ProcName, Default_Proc and the Option1_ strings are plain auto-properties, so assigning
        /// them does not refresh any bound view.
        /// </summary>
        public string ProcName { get; set; }
        public string Default_Proc { get; set; }
        public string Option1_SummaryProc { get; set; }
        public string Option1_DetailProc { get; set; }

       
        public string Option1_TreeFormatProc { get; set; }
        public string Option1_NonTreeFormatProc { get; set; }       
        public string Option1_ShowAgingProc { get; set; }
        public string Option1_WithoutAgingProc { get; set; }
        public string Option1_BarcodeWiseProc { get; set; }
        public string Option1_WithoutBarcodeProc { get; set; }
        public string Option1_AllGroupWise { get; set; }
        public string Option1_PartyWise { get; set; }


        /// <summary>
        /// Six variants split WITHCOSTING and WITHOUTCOSTING across ITEMWISE, CATAGORYWISE and
        /// MGROUPWISE, one string for each combination.
        /// </summary>
        public string Option1_WITHCOSTING_ITEMWISE { get; set; }
        public string Option1_WITHCOSTING_CATAGORYWISE { get; set; }
        public string Option1_WITHCOSTING_MGROUPWISE { get; set; }
        public string Option1_WITHOUTCOSTING_ITEMWISE { get; set; }
        public string Option1_WITHOUTCOSTING_CATAGORYWISE { get; set; }
        public string Option1_WITHOUTCOSTING_MGROUPWISE { get; set; }

        public string Option1_BS_TREE { get; set; }
        public string Option1_BS_NONTREE { get; set; }
        public string Option1_AD_TREE { get; set; }
        public string Option1_AD_NONTREE { get; set; }

        public string Option1_EXCLUDE_VAT { get; set; }
        public string Option1_INCLUDE_VAT { get; set; }

        /// <summary>
        /// Uses the same notify-on-set pattern as ReportName, keyed by the literal
        /// "ReportConditions".
        /// </summary>
        public string ReportConditions { get { return _ReportConditions; } set { _ReportConditions = value; OnPropertyChanged("ReportConditions"); } }

        #endregion

        #endregion

    }
}
