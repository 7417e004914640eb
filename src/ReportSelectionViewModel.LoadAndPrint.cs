/*
 * Loads, validates and prints reports for the report selection view model. LoadMethod checks the
 * required parameters and fiscal-year dates, resolves the stored procedure, and binds each
 * parameter from fixed values, literal values or view-model properties. It then fills
 * ReportSourceDataTable, builds the grid columns, builds the print header through
 * getPrintParameters, and docks the viewer when a dialog is active or a drill-down is asked for.
 * DataGridHeadersChooser turns the report name and its option parameters into a layout key, which
 * ShowFormatWindow hands to the format dialog; the font chosen there is copied into
 * PrintPreviewFontSetting. PrintReport copies the header parts into ReportFields before sending
 * the grid to a print manager.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using POS.UserInterfaces.Reports;
using POS.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Printing;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock.Layout;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {
        /// <summary>
        /// Maps ReportName plus the relevant option parameter to a layout key for the format
        /// dialog. Most cases use the option's value, with "0" when the parameter is missing. Some
        /// cases build a fixed word instead, and names that match no case keep "default".
        /// </summary>
        private string DataGridHeadersChooser()
        {
            // Stays as the return value when no case assigns, or when an exception is thrown
            // before assignment.
            string result = "default";
            try
            {
                switch (ReportName)
                {
                    case "Branch Transfer Variance Report":
                    case "Customer Vs Items Sales Report":
                        // The ?? "0" covers a parameter missing from Parameters, because Find then
                        // returns null.
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_SHOWSUMMARY_REPORT")?.GetValue("0") ?? "0";
                        break;
                    case "Purchase Book Report":
                    case "Purchase Return Book Report":
                    case "Debit Note Book Report":
                    case "Sales Book Report":
                        // Sales Book first checks the salesman-wise summary flag. Otherwise report
                        // type "0" with show-detail "1" gives "Detail", and any other combination
                        // gives the type followed by "0" (type "1" gives "10"). These lookups have
                        // no null check, so a missing parameter throws and is caught below,
                        // leaving "default".
                        if ((ReportName == "Sales Book Report") && (Parameters.Find(x => x.PARAMNAME == "@CHK_SALESMANWISESUMMARY")).GetValue("0") == "1")
                            result = "SalesManWise";
                        else if (((Parameters.Find(x => x.PARAMNAME == "@OPT_REPORT_TYPE")).VALUE == "0") && ((Parameters.Find(x => x.PARAMNAME == "@OPT_SHOWDETAL_REPORT")).VALUE == "1"))
                            result = "Detail";
                        else
                            result = (Parameters.Find(x => x.PARAMNAME == "@OPT_REPORT_TYPE")?.GetValue("0") ?? "0") + "0";
                        break;
                    case "Balance Sheet":
                    case "Profit & Loss Report":
                        // Balance Sheet and Profit & Loss key on the vertical-layout option.
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_ISVERTICAL_REPORT")?.GetValue("0") ?? "0";
                        break;
                    case "Creditors Report":
                    case "Debtors Report":
                        result = Parameters.Find(x => x.PARAMNAME == "@CHK_SHOWAGEINGREPORT")?.GetValue("0") ?? "0";
                        break;
                    case "SalesReport-ItemWise-Detail":
                    case "Purchase Report-Item Wise Detail":
                    case "Sales Collection Report":
                    case "Sales Position":
                    case "Sales Report-Item Wise":
                    case "Top N Purchase Report":
                    case "Purchase Report-Item Wise":
                        // Item-wise and position reports all key on the @OPT_WISE grouping value.
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_WISE")?.GetValue("0") ?? "0";
                        break;
                    case "Consolidated Sales Report-Item Wise":
                        // The null-propagating lookups mean missing parameters leave "default".
                        // Tree mode wins over the item check, and OPT_WISE matches "Item" ignoring
                        // case.
                        if (Parameters.FirstOrDefault(x => x.PARAMNAME == "@OPT_TREE")?.VALUE == "1")
                            result = "tree";
                        else if (Parameters.FirstOrDefault(x => x.PARAMNAME == "@OPT_WISE")?.VALUE?.Equals("Item",
                            StringComparison.CurrentCultureIgnoreCase) == true)
                            result = "item";
                        break;
                    case "Item Master List":
                    case "Party Master List":
                    case "Stock Position":
                    case "Opening Stock Position":
                        // Takes VALUE directly, so a missing parameter or a null value becomes
                        // null here, and the final return maps null to the literal "defaullt".
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_TREE")?.VALUE;
                        break;

                    case "Party Ledger":
                    case "Stock Valuation Report":
                    case "Purchase Report-Supplier Wise":
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_SHOWSUMMARY_REPORT")?.GetValue("0") ?? "0";
                        break;
                    case "Delivery Register REport":
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_REPORT_TYPE")?.GetValue("0") ?? "0";
                        break;
                    case "Branch Transfer Report":
                    case "Bank Statement":
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_SHOWSUMMARY_REPORT")?.GetValue("0") ?? "0";
                        break;
                    case "Hotel Occupency Report":
                        // Passes "S" to GetValue but still falls back to "0" when the parameter is
                        // missing.
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_FLAG")?.GetValue("S") ?? "0";
                        break;

                    case "Hourly Sales Report":
                        result = Parameters.Find(x => x.PARAMNAME == "@CHK_ShowDayWise")?.GetValue("0") ?? "0";
                        break;
                    case "Vat Sales Register Report":
                    case "Purchase Register Report":
                    case "Credit Note Register Report":
                    case "Debit Note Register Report":
                        result = Parameters.Find(x => x.PARAMNAME == "@CHK_OLDFORMAT")?.GetValue("0") ?? "0";
                        break;

                    case "Top N Sales Analysis Report":
                    case "Supplier Vs Product Analysis Report":
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_FLAG")?.GetValue("0") ?? "0";
                        break;

                    case "Pending Delivery Report":
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_DetailLevel")?.GetValue("0") ?? "0";
                        break;
                    case "Consolidated Account Ledger":
                    case "Consolidated Party Ledger":
                        // The consolidated ledgers fall back to "1" rather than "0".
                        result = Parameters.Find(x => x.PARAMNAME == "@OPT_Summary")?.GetValue("1") ?? "1";
                        break;

                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                // The error is shown and the method still returns whatever result held before the
                // exception.
                MessageBox.Show(ex.GetBaseException().Message, "DataGridHeadersChooser", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Only a null result is replaced, which can happen just in the tree-option branch
            // above.
            return result ?? "defaullt";
        }

        /// <summary>
        /// The argument is expected to be the report's SfDataGrid and a null one does nothing. The
        /// dialog gets the layout key so it can pick its header set.
        /// </summary>
        private void ShowFormatWindow(object obj)
        {
            if (obj == null)
                return;
            var uc = new ReportFormatWindowMini();
            uc.DataContext = new RFViewModel(ReportName, obj as SfDataGrid, DataGridHeadersChooser());

            uc.ShowDialog();
            // Only a confirmed dialog changes the preview font. The WPF converters throw on
            // strings they cannot parse, and nothing here catches that.
            if (uc.DialogResult == true)
            {
                var context = uc.DataContext as RFViewModel;
                PrintPreviewFontSetting.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(context.ReportSetting.Font);
                PrintPreviewFontSetting.FontSize = context.ReportSetting.FontSize;
                PrintPreviewFontSetting.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromString(context.ReportSetting.FontStyle);
                PrintPreviewFontSetting.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromString(context.ReportSetting.FontWeight);
            }
        }

        /// <summary>
        /// GetPrintPreviewComponent must run first so ReportFields holds the headers and conditions
        /// when the custom print manager prints the grid.
        /// </summary>
        private void PrintReport(Object obj)
        {
            SfDataGrid sfgrid = obj as SfDataGrid;

            GetPrintPreviewComponent();

            PreviewWindow PrintPreview = new PreviewWindow();

            PrintPreview.PrintPreviewArea.PrintManagerBase = new CustomPrintManager(sfgrid);
            // The preview window is only constructed to reach its preview area; printing runs
            // straight through its print command without showing the window here.
            PrintPreview.PrintPreviewArea.PrintCommand.Execute(null);
        }

        /// <summary>
        /// This method validate parameters
        /// </summary>
        private bool validate()
        {
            // A parameter fails only when it has no default, is bound to a property, has no VALUE,
            // and that property on this view model is still null. The first failure shows its
            // warning and stops the check.
            foreach (var EachParam in Parameters)
            {
                if (EachParam.HAS_DEFAULT == 0)
                {
                    if (!string.IsNullOrEmpty(EachParam.PROPNAME) && EachParam.VALUE == null)
                    {
                        // Properties are found by reflection, so a PROPNAME with no matching
                        // property on this type is skipped rather than reported.
                        if (GetType().GetProperty(EachParam.PROPNAME) != null && GetType().GetProperty(EachParam.PROPNAME).GetValue(this) == null)
                        {
                            // Only these four property names stop the load; any other missing
                            // property-bound value passes validation.
                            switch (EachParam.PROPNAME)
                            {
                                case "ACID":
                                    MessageBox.Show("Please select an Account from the list.", "Report Viewer", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                case "CASH_ACID":
                                    MessageBox.Show("Please select a Cash Account from the list", "Report Viewer", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                case "DIVISION":
                                    MessageBox.Show("Please select a division from the list.", "Report Viewer", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                case "MCODE":
                                    MessageBox.Show("Please select an item from the list", "Report Viewer", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                default: break;
                            }
                        }
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Entry point for running the report. obj can be an existing ReportViewer to refresh, the
        /// string "Drill" to open a new docked tab, or anything else. Every failure is caught and
        /// shown in a message box.
        /// </summary>
        public override void LoadMethod(object obj)
        {

            try
            {
                //---------------Validation of User Input-----------------
                if (!validate())
                    return;

                // Both dates must fall inside the current fiscal year, bounds included.
                if (DATE1 < GlobalClass.CurFiscalYear.BeginDate || DATE1 > GlobalClass.CurFiscalYear.EndDate)
                {
                    MessageBox.Show("From date is not within Fiscal Year", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                if (DATE2 < GlobalClass.CurFiscalYear.BeginDate || DATE2 > GlobalClass.CurFiscalYear.EndDate)
                {
                    MessageBox.Show("To date is not within Fiscal Year", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                //-----------------------------------------------------------


                ReportViewer Report = null;

                //----------------Setting reference to reportviewer---------
                if (obj is ReportViewer)
                {
                    // An existing viewer is reused, and its old columns are cleared so LoadColumns
                    // can rebuild them for the new result.
                    Report = obj as ReportViewer;
                    Report.Report.Columns.Clear();
                }
                else
                {
                    Report = new ReportViewer();
                }
                //----------------------------------------------------------


                using (SqlConnection _Con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    _Con.Open();

                    // The procedure is resolved on every load. An empty name aborts, and the using
                    // block still disposes the open connection.
                    ProcName = GetStoredProcedure();
                    if (string.IsNullOrEmpty(ProcName))
                    {
                        MessageBox.Show("Required Stored Procedure not found...");
                        return;
                    }

                    // Runs before binding, because the loop below walks Parameters.
                    GetSPParameters(_ReportName, ProcName);

                    SqlDataAdapter Da = new SqlDataAdapter(ProcName, _Con);
                    // The timeout is in seconds, giving long reports four minutes before the fill
                    // throws.
                    Da.SelectCommand.CommandTimeout = 240;

                    Da.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // Order of precedence: a fixedReportParams entry wins and is sent as a string.
                    // Next, a parameter with no property sends its literal VALUE, or is left out
                    // when VALUE is empty. Otherwise the bound property's value is sent unless
                    // CheckDefaultParameter says to skip it.
                    foreach (ReportDetail item in Parameters)
                    {
                        if (fixedReportParams.Count > 0)
                        {
                            object _val = null;
                            // fixedReportParams keys drop the leading "@", so "@ACID" is looked up
                            // as "ACID".
                            fixedReportParams.TryGetValue(item.PARAMNAME.Substring(1), out _val);
                            if (_val != null)
                            {
                                Da.SelectCommand.Parameters.AddWithValue(item.PARAMNAME, _val.ToString());
                                continue;
                            }
                        }

                        if (string.IsNullOrEmpty(item.PROPNAME))
                        {
                            if (!string.IsNullOrEmpty(item.VALUE))
                            {
                                Da.SelectCommand.Parameters.AddWithValue(item.PARAMNAME, item.VALUE);
                            }
                        }
                        else
                        {
                            if (!CheckDefaultParameter(item))
                            {
                                var _val = GetValue(item);
                                // Writing the value back lets getPrintParameters show the value
                                // that was actually sent.
                                item.VALUE = _val?.ToString();
                                Da.SelectCommand.Parameters.AddWithValue(item.PARAMNAME, _val);
                            }
                        }

                    }


                    DataSet Ds = new DataSet();
                    // If the procedure returns no result set, no "ReportSource" table is created
                    // and the lookup below yields null. An empty result set with columns still
                    // produces a table and carries on.
                    Da.Fill(Ds, "ReportSource");
                    ReportSourceDataTable = Ds.Tables["ReportSource"];

                    if (ReportSourceDataTable == null)
                    {
                        System.Windows.MessageBox.Show("Record does not exist for specified report criteria.", ReportName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // Runs inside the using block because LoadColumns is given the still-open
                    // connection.
                    LoadColumns(Report, _Con);

                    if (string.IsNullOrEmpty(REPORTTITLE))
                        REPORTTITLE = ReportName;

                }
                // Builds the header from the VALUEs written during binding, so it must come after
                // the loop.
                getPrintParameters();

                Report.DataContext = this;
                // Keeps the viewer's grid named "Report" for later find operations.
                sfgridObjectForFind = Report.FindName("Report") as SfDataGrid;

                // A new tab is docked when the selection dialog is still active or a drill-down
                // was requested. Otherwise a passed-in viewer simply shows the refreshed data.
                if ((DialogWindow != null && DialogWindow.IsActive) || obj?.ToString() == "Drill")
                {
                    LayoutAnchorable LA = new LayoutAnchorable();

                    LA.Content = Report;
                    LA.Title = _ReportName.ToString();
                    LDP.Children.Add(LA);
                    LA.IsActive = true;

                    if (DialogWindow != null && DialogWindow.IsActive)
                        DialogWindow.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rebuilds HF on each load, with the report name as a 25-point title. Each flagged report
        /// parameter becomes a "label : value" line in the left or right header part and is also
        /// added to ReportConditions.
        /// </summary>
        private void getPrintParameters()
        {
            StringBuilder sbforReportConditions = new StringBuilder();
            HF = new HeaderFooterList();

            HF.HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = ReportName, FontSize = 25, FontWeight = "Bold" });
            using (SqlConnection _Con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                foreach (var item in Parameters.Where(x => x.ISREPORTPARAMETER == 1))
                {
                    string PrintLabel = "";
                    string PrintValue = "";
                    PrintLabel = item.PRINTLABEL;
                    // Falls back to the property name when no print label is configured.
                    if (string.IsNullOrEmpty(item.PRINTLABEL))
                        PrintLabel = item.PROPNAME;

                    // "%" is treated as the all-values wildcard and printed as "ALL".
                    if (item.VALUE == "%")
                        PrintValue = "ALL";
                    else
                    {
                        if (string.IsNullOrEmpty(item.PRINTALTERNATEVALUE_QUERY))
                            PrintValue = item.VALUE;
                        else
                            PrintValue = _Con.ExecuteScalar(BindPrintValueParameter(item.PRINTALTERNATEVALUE_QUERY), new { PrintValue = item.VALUE })?.ToString();
                        if (item.DATATYPE.ToUpper() == "DATETIME")
                        {
                            // Date values are printed in day/month/year form followed by the date
                            // from GlobalClass.GetBSDate in brackets.
                            DateTime prDate = Convert.ToDateTime(PrintValue);
                            PrintValue = prDate.ToString("dd/MMM/yyyy") + " (" + GlobalClass.GetBSDate(prDate) + ")";
                        }
                    }
                    sbforReportConditions.AppendFormat("{0} = {1}; ", PrintLabel, PrintValue);
                    // Integer division fills the left part first. With 5 parameters, 5 / 2 = 2, so
                    // the first two go left (left counts 0 and 1 are below 2) and the remaining
                    // three go right.
                    if (Parameters.Where(x => x.ISREPORTPARAMETER == 1).Count() / 2 > HF.HeaderLeftPart.Count)
                        HF.HeaderLeftPart.Add(new HeaderFooterTextSetting() { Text = PrintLabel + " : " + PrintValue, FontSize = 12, FontWeight = "SemiBold" });
                    else
                        HF.HeaderRightPart.Add(new HeaderFooterTextSetting() { Text = PrintLabel + " : " + PrintValue, FontSize = 12, FontWeight = "SemiBold" });

                    // Reassigned on every pass, so after the loop it holds every condition, each
                    // followed by "; ".
                    ReportConditions = sbforReportConditions.ToString();
                }
            }
        }

        private static string BindPrintValueParameter(string query)
        {
            return string.Format(query.Replace("N'{0}'", "{0}").Replace("'{0}'", "{0}"), "@PrintValue");
        }

        /// <summary>
        /// Replaces the central header with company name, address, VAT number and report name,
        /// which drops the 25-point title set in getPrintParameters. The left and right parts built
        /// by getPrintParameters are reused.
        /// </summary>
        private void GetPrintPreviewComponent()
        {
            ReportFields.ReportName = ReportName;
            ReportFields.FromDate = DATE1.ToString("dd/MMM/yyyy hh:mm tt");
            ReportFields.ToDate = DATE2.ToString("dd/MMM/yyyy  hh:mm tt");
            HF.HeaderCentralPart = new System.Collections.ObjectModel.ObservableCollection<HeaderFooterTextSetting>();
            HF.HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = GlobalClass.company.NAME, FontSize = 17, FontWeight = "Bold" });
            HF.HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = GlobalClass.company.ADDRESS, FontSize = 14, FontWeight = "SemiBold" });
            HF.HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = "VAT No. :" + GlobalClass.company.VAT, FontSize = 14, FontWeight = "SemiBold" });
            HF.HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = ReportName, FontSize = 13, FontWeight = "SemiBold" });
            ReportFields.HeaderCentralPart = HF.HeaderCentralPart;
            ReportFields.HeaderLeftPart = HF.HeaderLeftPart;
            ReportFields.HeaderRightPart = HF.HeaderRightPart;
            // Conditions come from sbforPrintPreview, not from the ReportConditions string built
            // during the load.
            ReportFields.ReportConditions = sbforPrintPreview.ToString();
        }
    }
}
