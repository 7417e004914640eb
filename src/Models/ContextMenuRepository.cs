/*
 * Builds the right-click drill menus for report grids and, when an item is chosen, opens a second
 * report or a voucher, filled in from the selected row. GetContextMenu takes the menu definitions
 * from the source view model, or else from the cached report master list, and binds each one to a
 * command. For report drills, that command calls GenerateReport. GenerateReport uses
 * GenerateReportUI to build the target window and its ReportSelectionViewModel, carries the source
 * filters over with CopyPreviousReportProperty, fills each menu parameter from a fixed value or a
 * row column, and then runs LoadDataCommand. GenerateReportUI reads the report definition from the
 * REPORTMASTER table first and falls back to the static ReportMasters.ReportMasterDataList cache,
 * which it and GetContextMenu both build on demand. Forms without stored XAML are created by
 * reflection through GetUserControl, from a menu entry's FORMPATH.
 */
using Dapper;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using POS.ViewModel;
using Xceed.Wpf.AvalonDock.Layout;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using Account = ImsPosLibraryCore.Models.Account;

namespace POS.Models
{
    public partial class ContextMenuRepository
    {
        /// <summary>
        /// Returns the menu items for a report grid, each tied to the given view model and pane.
        /// When no menus are defined, the list is empty. On any failure the exception goes to
        /// IMSErrorHandler and the method returns null instead of throwing, so callers must handle
        /// a null list.
        /// </summary>
        public List<ContextMenuDynamic> GetContextMenu(string ReportName, ReportSelectionViewModel sourceViewmodel, LayoutDocumentPane laydocpane)
        {
            try
            {
                var result = new List<ContextMenuDynamic>();
                // The cache is filled lazily on first use; the fallback lookup below reads it
                // directly, so it must exist before that branch runs.
                if (ReportMasters.ReportMasterDataList == null)
                {

                    ReportMasters.InitializeReportMasterList();
                }
                // Menus already attached to the open report's master take precedence, and the
                // cache is only a fallback. The null-conditional chain sends a null view model,
                // master or menu list down to the cache.
                if (sourceViewmodel?.reportMaster?.ContextMenus?.Count > 0)
                {
                    result.AddRange(sourceViewmodel.reportMaster.ContextMenus);

                }
                else
                {
                    // The match on report name is exact and case-sensitive; a name not in the
                    // cache leaves the list empty.
                    var reportItem = ReportMasters.ReportMasterDataList.FirstOrDefault(x => x.REPORTNAME == ReportName);
                    if (reportItem != null)
                    {
                        result.AddRange(reportItem.ContextMenus);
                    }
                }
           
                // Each item is given the pane and view model it will need when clicked, because
                // the command runs later from the grid and has no other way to reach them.
                foreach (var ctxMenu in result)
                {

                    ctxMenu.LayDocPane = laydocpane;
                    ctxMenu.rptViewmodel = sourceViewmodel;
                    // C# gives each foreach pass its own loop variable, so every lambda captures
                    // its own ctxMenu and drills with that item's definition.
                    ctxMenu.MenuCommand = new RelayCommand((obj) =>
                    {
                        // Voucher drills go to GenerateVoucher; every other drill type opens a
                        // report through GenerateReport.
                        if (ctxMenu.DrillType == ReportDrillType.Voucher)
                        {
                            GenerateVoucher(ctxMenu, ReportName, sourceViewmodel, laydocpane);
                        }
                        else
                        {

                            // The command parameter is expected to be the clicked grid cell. Its
                            // column's MappingName lets GenerateReport pick the key column for
                            // two-sided layouts.
                            var cell = obj as GridCellInfo;
                            // An empty DrillReportName drills into the same report the menu
                            // belongs to.
                            GenerateReport(ctxMenu, string.IsNullOrEmpty(ctxMenu.DrillReportName) ? ReportName : ctxMenu.DrillReportName, sourceViewmodel, laydocpane, cell.Column.MappingName);
                        }


                    });
                }
                return result;
            }
            catch (Exception ex)
            {
                // The error is reported under the name "GetContextMenu" before null is returned.
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("GetContextMenu", ex.Message, ex));
                return null;
            }

        }

        /// <summary>
        /// Opens the drill target and loads it with the source row's context. The order matters:
        /// the target view model is built, the source filters are copied, each menu parameter then
        /// overrides them, and only then does LoadDataCommand run with "Drill". Throws when no
        /// window can be built or no row is selected, and returns without loading when a required
        /// key column is missing.
        /// </summary>
        private void GenerateReport(ContextMenuDynamic ctxMenu, string ReportName, ReportSelectionViewModel sourceViewmodel, LayoutDocumentPane laydocpane, string ColumnMappingName)
        {

            // GenerateReportUI swallows its own errors and returns null, so this check turns every
            // failure there into a single exception.
            var dialogbox = GenerateReportUI(ReportName, laydocpane);
            if (dialogbox == null)
            {
                throw new Exception("DialogBox Not Found");
            }

            var viewModel = (ReportSelectionViewModel)dialogbox.DataContext;
            // Dates, account, item and party filters are copied first, so the drilled report keeps
            // the source's scope unless a parameter replaces it.
            CopyPreviousReportProperty(sourceViewmodel, viewModel);

            // The grid's selected item must be a DataRowView of the source result table; every key
            // column is read from it.
            DataRowView drvSource = sourceViewmodel.SelectedItem as DataRowView;

            if (drvSource == null)
            {
                throw new Exception("Row is not selected properly");
            }
            // Parameters are applied in list order, so a later one overwrites an earlier one that
            // targets the same property.
            foreach (var param in ctxMenu.Parameters)
            {
                object paramValue;
                // A non-null Value is a fixed setting from the menu definition; a null Value means
                // the value comes from a column of the selected row.
                if (param.Value != null)
                {
                    // OptParams and ChkParams are collections on the view model, so they are
                    // merged item by item instead of being replaced through reflection.
                    if (param.ParameterName == "OptParams")
                    {
                        var optparm = param.Value as ReportOptions;
                        if (optparm != null && optparm.Options != null && optparm.Options.Count > 0)
                        {
                            // The target group is the one whose Name equals the fixed value's
                            // ParamName. A group the target lacks leaves its options as they were.
                            var option = viewModel.OptParams.FirstOrDefault(x => x.Name == optparm.ParamName);
                            if (option != null)
                            {
                                // Every option in the target group is reset. For example, with
                                // target options A, B and C and only B listed, B becomes Checked 1
                                // with its listed value, while A and C become Checked 0 with Value
                                // "0".
                                foreach (var rptOption in option.Options)
                                {
                                    if (optparm.Options.Any(x => x.Option == rptOption.Option))
                                    {
                                        rptOption.Checked = 1;
                                        // If the listed options repeat an option, its first entry
                                        // supplies the value.
                                        rptOption.Value = optparm.Options.FirstOrDefault(x => x.Option == rptOption.Option).Value;
                                    }
                                    else
                                    {
                                        rptOption.Checked = 0;
                                        rptOption.Value = "0";
                                    }
                                }
                            }
                        }
                    }
                    else if (param.ParameterName == "ChkParams")
                    {
                        var chkParam = param.Value as ReportCheckBox;
                        if (chkParam != null)
                        {
                            // Only the Value of the checkbox with the same ParamenterName changes;
                            // a name with no match is ignored.
                            var chkParamOption = viewModel.ChkParams.FirstOrDefault(x => x.ParamenterName == chkParam.ParamenterName);
                            if (chkParamOption != null)
                                chkParamOption.Value = chkParam.Value;
                        }
                    }
                    else
                    {
                        // Any other name must exactly match a public property of the target view
                        // model whose type accepts the fixed value. GetProperty returns null for
                        // an unknown name, and this call then throws out of GenerateReport.
                        viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, param.Value);
                    }

                }
                else
                {
                    // ColumnName names the row column that feeds the parameter; for two-sided
                    // layouts it can be replaced below.
                    var columnName = param.ColumnName;
                    // This check uses the source report's name, while the text branches further
                    // down test the target ReportName.
                    if (new string[] { "Balance Sheet", "Profit & Loss Report" }.Any(x => x == sourceViewmodel.ReportName))
                    {
                        // Only the horizontal Balance Sheet or Profit & Loss layout splits its two
                        // sides into separate columns, so the key column is chosen by the clicked
                        // cell. A clicked AST_INCOME cell uses ACID_AST and any other column uses
                        // ACID_LIB; for P&L, INC_INCOME uses ACID_INC and any other uses ACID_EXP.
                        // The catalogue (ReportMasters.GetOptJson) gives both reports the
                        // OPT_ISVERTICAL_REPORT group with one option checked, which First() reads.
                        if (sourceViewmodel.OptParams?.First(x => x.ParamName == "OPT_ISVERTICAL_REPORT")?.Options?.First(y => y.Checked == 1)?.Option?.Equals("horizontal", StringComparison.CurrentCultureIgnoreCase) == true)
                        {
                            if (sourceViewmodel.ReportName == "Balance Sheet")
                            {
                                columnName = ColumnMappingName == "AST_INCOME" ? "ACID_AST" : "ACID_LIB";
                            }
                            else
                            {
                                columnName = ColumnMappingName == "INC_INCOME" ? "ACID_INC" : "ACID_EXP";
                            }
                        }
                    }
                    // A column missing from the row's own DataTable counts as absent. Optional
                    // parameters are then skipped, and required ones stop the drill with a
                    // warning.
                    if (!drvSource.Row.Table.Columns.Contains(columnName))
                    {
                        if (param.IsOptional)
                        {
                            continue;
                        }
                        MessageBox.Show("Report does not contain the Key Column '" + columnName + "'. Please check if the key column is hidden in Report Formatting", "Report Viewer", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Returning here leaves the created window without loaded data and without
                        // the remaining parameters applied.
                        return;
                    }
                    // The value is read by column name from the selected row.
                    paramValue = drvSource[columnName];

                    // Numeric keys are passed as whole-number text. Convert.ToInt32 rounds
                    // fractional values to the nearest integer, with ties going to the even
                    // number, so 105.0 becomes "105" and 2.5 becomes "2". Values outside the Int32
                    // range throw OverflowException.
                    if (paramValue.IsNumericType())
                    {
                        var ac_id = Convert.ToInt32(paramValue);
                        viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, ac_id.ToString());
                    }
                    else
                    {
                        // For these targets a text value is chosen by the target report name, not
                        // by the row: Creditors Report always gets "C" and Debtors Report always
                        // gets "D", whatever the row holds.
                        if (ReportName == "Creditors Report")
                        {
                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, "C");
                        }
                        else if (ReportName == "Debtors Report")
                        {
                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, "D");
                        }
                        else if (ReportName == "Sales Book Report")
                        {
                            // Takes the option checked in the source's OPT_REPORT_TYPE group,
                            // matched by Name. The result is null when the group or a checked
                            // option is missing, and then none of the branches below apply.
                            var currentOption = sourceViewmodel.OptParams
                                .Where(x => x.Name == "OPT_REPORT_TYPE")
                                .Select(x => x.Options.Where(y => y.Checked == 1).FirstOrDefault()).FirstOrDefault();

                            // The report type steps down one level per drill: a MonthWise source
                            // opens the target as DayWise, and a DayWise source opens it as
                            // VoucherWise.
                            if (param.ParameterName == "OPT_REPORT_TYPE")
                            {
                                if (currentOption?.Option == "MonthWise")
                                {
                                    // The whole target group, found by ParamName, is cleared first
                                    // so that exactly one option ends up checked; the group must
                                    // exist in the target.
                                    viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options.ToList().ForEach(x =>
                                    {
                                        x.Checked = 0;
                                    });
                                    foreach (var rptOption in viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options)
                                    {
                                        if (rptOption.Option == "DayWise")
                                        {
                                            rptOption.Checked = 1;
                                        }
                                    }
                                    // The row value is not used for this parameter, so the loop
                                    // moves on to the next one.
                                    continue;
                                }
                                else if (currentOption?.Option == "DayWise")
                                {
                                    viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options.ToList().ForEach(x =>
                                    {
                                        x.Checked = 0;
                                    });
                                    foreach (var rptOption in viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options)
                                    {
                                        if (rptOption.Option == "VoucherWise")
                                        {
                                            rptOption.Checked = 1;
                                        }
                                    }
                                }
                            }

                            else if (currentOption?.Option == "MonthWise")
                            {
                                // OPT_INAD picks the calendar for a month row: "BS" uses the
                                // Nepali month list and conversions, and any other option uses the
                                // Gregorian month list.
                                var checkedOption = sourceViewmodel.OptParams.Where(x => x.Name == "OPT_INAD").Select(x => x.Options.Where(y => y.Checked == 1).FirstOrDefault()).FirstOrDefault();

                                if (checkedOption?.Option == "BS")
                                {

                                    if (param.ParameterName == "DATE1" || param.ParameterName == "DATE2")
                                    {
                                        // The row value must equal the ToString of an entry in the
                                        // Nepali month list; the matched entry's integer value is
                                        // the month number.
                                        var nepmonth = GlobalClass.GetNepaliMonthList().Where(x => x.ToString() == paramValue as string).FirstOrDefault();
                                        var yr = drvSource["YER"];
                                        var startDate = "01";
                                        // Both strings are day/month/year. The value from
                                        // GetNepaliDate is put in the day position of the second
                                        // string, so for month 4 of year 2080 GetAdDate receives
                                        // "01/04/2080" and "<that value>/04/2080".
                                        var endDate = GlobalClass.GetNepaliDate(Convert.ToInt32(yr), (int)nepmonth);
                                        var beginDate = GlobalClass.GetAdDate($"{startDate}/{((int)nepmonth).ToString("D2")}/{yr}");
                                        var lastDate = GlobalClass.GetAdDate($"{endDate}/{((int)nepmonth).ToString("D2")}/{yr}");

                                        // Both dates are computed for DATE1 and for DATE2, but
                                        // only the one that matches the parameter is assigned.
                                        if (param.ParameterName == "DATE1")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, beginDate);
                                        }
                                        if (param.ParameterName == "DATE2")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, lastDate);
                                        }

                                    }

                                }
                                else
                                {
                                    if (param.ParameterName == "DATE1" || param.ParameterName == "DATE2")
                                    {

                                        // The Gregorian month is matched by ToString. For example,
                                        // February of 2024 gives DATE1 2024-02-01 and DATE2
                                        // 2024-02-29, because DaysInMonth accounts for leap years.
                                        var englishMonth = GlobalClass.GetMonthList().Where(x => x.ToString() == paramValue as string).FirstOrDefault();
                                        var yr = drvSource["YER"];
                                        var date1 = new DateTime(Convert.ToInt32(yr), (int)englishMonth, 1);
                                        var date2 = new DateTime(Convert.ToInt32(yr), (int)englishMonth, DateTime.DaysInMonth(Convert.ToInt32(yr), (int)englishMonth));
                                        if (param.ParameterName == "DATE1")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, date1);
                                        }
                                        else if (param.ParameterName == "DATE2")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, date2);
                                        }
                                    }
                                }
                            }
                            else if (currentOption?.Option == "DayWise")
                            {
                                // A day row passes its own value as both DATE1 and DATE2, so the
                                // drilled report covers that single day.
                                if (param.ParameterName == "DATE1")
                                {
                                    viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, paramValue);
                                }
                                else if (param.ParameterName == "DATE2")
                                {
                                    viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, paramValue);
                                }
                            }
                        }

                        else if (ReportName == "Purchase Book Report")
                        {
                            // The Purchase Book Report repeats the Sales Book steps: the source
                            // report type is read by Name, the target opens one level deeper, and
                            // month rows become a BS or AD date range.
                            var currentOption = sourceViewmodel.OptParams
                                .Where(x => x.Name == "OPT_REPORT_TYPE")
                                .Select(x => x.Options.Where(y => y.Checked == 1).FirstOrDefault()).FirstOrDefault();

                            if (param.ParameterName == "OPT_REPORT_TYPE")
                            {
                                if (currentOption?.Option == "MonthWise")
                                {
                                    viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options.ToList().ForEach(x =>
                                    {
                                        x.Checked = 0;
                                    });
                                    foreach (var rptOption in viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options)
                                    {
                                        if (rptOption.Option == "DayWise")
                                        {
                                            rptOption.Checked = 1;
                                        }
                                    }
                                    continue;
                                }
                                else if (currentOption?.Option == "DayWise")
                                {
                                    viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options.ToList().ForEach(x =>
                                    {
                                        x.Checked = 0;
                                    });
                                    foreach (var rptOption in viewModel.OptParams.Where(opt => opt.ParamName == "OPT_REPORT_TYPE").FirstOrDefault().Options)
                                    {
                                        if (rptOption.Option == "VoucherWise")
                                        {
                                            rptOption.Checked = 1;
                                        }
                                    }
                                }
                            }

                            else if (currentOption?.Option == "MonthWise")
                            {
                                // The calendar again comes from the source's checked OPT_INAD
                                // option.
                                var checkedOption = sourceViewmodel.OptParams.Where(x => x.Name == "OPT_INAD").Select(x => x.Options.Where(y => y.Checked == 1).FirstOrDefault()).FirstOrDefault();

                                if (checkedOption?.Option == "BS")
                                {

                                    if (param.ParameterName == "DATE1" || param.ParameterName == "DATE2")
                                    {
                                        var nepmonth = GlobalClass.GetNepaliMonthList().Where(x => x.ToString() == paramValue as string).FirstOrDefault();
                                        var yr = drvSource["YER"];
                                        var startDate = "01";
                                        var endDate = GlobalClass.GetNepaliDate(Convert.ToInt32(yr), (int)nepmonth);
                                        var beginDate = GlobalClass.GetAdDate($"{startDate}/{((int)nepmonth).ToString("D2")}/{yr}");
                                        var lastDate = GlobalClass.GetAdDate($"{endDate}/{((int)nepmonth).ToString("D2")}/{yr}");

                                        if (param.ParameterName == "DATE1")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, beginDate);
                                        }
                                        if (param.ParameterName == "DATE2")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, lastDate);
                                        }

                                    }

                                }
                                else
                                {
                                    if (param.ParameterName == "DATE1" || param.ParameterName == "DATE2")
                                    {

                                        var englishMonth = GlobalClass.GetMonthList().Where(x => x.ToString() == paramValue as string).FirstOrDefault();
                                        var yr = drvSource["YER"];
                                        var date1 = new DateTime(Convert.ToInt32(yr), (int)englishMonth, 1);
                                        var date2 = new DateTime(Convert.ToInt32(yr), (int)englishMonth, DateTime.DaysInMonth(Convert.ToInt32(yr), (int)englishMonth));
                                        if (param.ParameterName == "DATE1")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, date1);
                                        }
                                        else if (param.ParameterName == "DATE2")
                                        {
                                            viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, date2);
                                        }
                                    }
                                }
                            }
                            else if (currentOption?.Option == "DayWise")
                            {
                                if (param.ParameterName == "DATE1")
                                {
                                    viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, paramValue);
                                }
                                else if (param.ParameterName == "DATE2")
                                {
                                    viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, paramValue);
                                }
                            }
                        }
                        else
                        {
                            // Any other target receives the row value as text. A non-string value
                            // such as DBNull, or an empty string, is sent as "".
                            if (!string.IsNullOrEmpty(paramValue as string))
                            {
                                viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, paramValue as string);
                            }
                            else
                            {
                                viewModel.GetType().GetProperty(param.ParameterName).SetValue(viewModel, "");
                            }
                        }
                    }
                }
            }

            ((ReportSelectionViewModel)dialogbox.DataContext).LoadDataCommand.Execute("Drill");

        }



        /// <summary>
        /// Maps a voucher-type string, through GlobalClass.GetVoucherType, to the menu entry of the
        /// form that shows that kind of voucher, found by exact MENUNAME in FormMenu.MenuList.
        /// Returns null for unmapped types or when no entry has the name.
        /// </summary>
        private FormMenu GetFormFromVoucher(string voucherType)
        {
            FormMenu selectedMenuitem = null;
            switch (GlobalClass.GetVoucherType(voucherType))
            {
                // Sales invoices open in the Bill Preview form.
                case VoucherTypeEnum.SalesInvoiceVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Bill Preview");
                    break;

                case VoucherTypeEnum.BillPreview:
                    // When offline sale or backend online billing is enabled, bill previews open
                    // in the Sales Bill form instead.
                    if (GlobalSetting.ENABLEOFFLINESALE == 1 || GlobalSetting.BackendOnlineBilling == 1)
                    {
                        selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Sales Bill");
                    }
                    else
                    {
                        selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Bill Preview");
                    }

                    break;
                case VoucherTypeEnum.PurchaseInvoiceVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Local Purchase Invoice");
                    break;
                case VoucherTypeEnum.CapitalPurchaseInvoiceVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Capital Purchase");
                    break;
                case VoucherTypeEnum.StockIssueVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Stock Issue");

                    break;

                case VoucherTypeEnum.StockInWardVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Branch Transfer In");
                    break;
                case VoucherTypeEnum.StockOutWardVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Branch Transfer Out");
                    break;
                case VoucherTypeEnum.StockSettlementVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Stock Settlement");
                    break;
                case VoucherTypeEnum.PhysicalStockAdjustmentVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Physical Stock Adjustment");
                    break;
                case VoucherTypeEnum.JournalVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Journal Entry");
                    break;
                case VoucherTypeEnum.DeliveryVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Delivery");
                    break;
                case VoucherTypeEnum.SalesReturnVoucher:
                    // Sales returns map to a form only when offline sale is enabled; otherwise the
                    // result stays null.
                    if (GlobalSetting.ENABLEOFFLINESALE == 1)
                    {
                        selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Credit Note - Item Base");
                    }
                    break;
                case VoucherTypeEnum.PurchasesReturnVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Debit Note - Item Base");
                    break;
                case VoucherTypeEnum.PaymentVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Expenses Voucher");
                    break;
                case VoucherTypeEnum.ReceiptVoucher:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "Income Voucher");
                    break;
                case VoucherTypeEnum.DeliveryReturn:
                    selectedMenuitem = FormMenu.MenuList.Find(x => x.MENUNAME == "DeliveryReturn");
                    break;
                // Any voucher type not listed above returns null.
                default:
                    break;
            }

            return selectedMenuitem;
        }
        /// <summary>
        /// Builds the window for a report and attaches a new ReportSelectionViewModel to it.
        /// Returns null when the report has neither XAML nor a form path, when the form cannot be
        /// created, or on any exception, such as a report with no menu entry or a form type that is
        /// not a Window.
        /// </summary>
        public Window GenerateReportUI(string ReportName, LayoutDocumentPane LayDocPane)
        {
            try
            {
                // The using block disposes the connection on every path, including the early
                // returns.
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    conn.Open();
                    // The LEFT JOIN keeps reports that have no context menu row, and ISNULL
                    // replaces the missing menu with the text '[]' so the ContextMenu column is
                    // never NULL. Dapper maps the columns to ReportMasters by name.
                    var sql = @"SELECT RM.*, ISNULL(RCM.ContextMenu, '[]') ContextMenu FROM REPORTMASTER RM LEFT JOIN  ReportContextMenus RCM ON RM.ReportName = RCM.ReportName WHERE RM.REPORTNAME = @ReportName";
                    var reportMaster = conn.Query<ReportMasters>(sql, new { ReportName }).FirstOrDefault();
                    if (reportMaster != null)
                    {
                        // XAML stored with the report takes precedence over a compiled form.
                        if (!String.IsNullOrEmpty(reportMaster.XAML))
                        {
                            // The window is built from the stored markup at run time.
                            var dialogbox = XamlClass.GetFrameworkElement<Window>(reportMaster.XAML);   //this will create instance of form

                            dialogbox.DataContext = new ReportSelectionViewModel(reportMaster, LayDocPane, dialogbox, false);
                            return dialogbox;
                        }
                        else
                        {
                            // First throws when no menu entry carries this REPORTNAME, and the
                            // catch turns that into null.
                            var submenu = FormMenu.MenuList.First(x => x.REPORTNAME == ReportName);
                            // An entry with no FORMPATH falls through to the final return null.
                            if (submenu.FORMPATH != null)
                            {

                                // No prefix is passed, so GetUserControl invokes the type's first
                                // constructor with no arguments.
                                var formObj = GetUserControl(submenu.FORMPATH);   //this will create instance of form
                                if (formObj == null)
                                {
                                    MessageBox.Show("Report Not Found");
                                    return null;
                                }
                                ((FrameworkElement)formObj).DataContext = new ReportSelectionViewModel(reportMaster,
                                  LayDocPane, formObj, false);
                                // The cast throws for a form that is not a Window, and the catch
                                // then returns null.
                                return (Window)formObj;
                            }
                        }
                    }
                    else
                    {
                        // When the report is not in the database, the cached master list is used,
                        // which must contain it (built here when no report has built it yet).
                        if (ReportMasters.ReportMasterDataList == null)
                        {
                            ReportMasters.InitializeReportMasterList();
                        }
                        // A name found in neither the database nor the cache makes First throw,
                        // which also ends in null.
                        var reportMasterItem = ReportMasters.ReportMasterDataList.First(x => x.REPORTNAME == ReportName);
                        var submenu = FormMenu.MenuList.First(x => x.REPORTNAME == ReportName);
                        // Here a null FORMPATH is not checked first; Type.GetType throws on null,
                        // and the catch returns null.
                        var formObj = GetUserControl(submenu.FORMPATH);
                        if (formObj == null)
                        {
                            MessageBox.Show("Report Not Found");
                            return null;
                        }
                        ((FrameworkElement)formObj).DataContext = new ReportSelectionViewModel(reportMasterItem,
                          LayDocPane, formObj, false);
                        return (Window)formObj;
                    }

                }

                return null;
            }
            catch (Exception)
            {
                // Exceptions are dropped without being reported; GenerateReport then raises
                // "DialogBox Not Found".
                return null;
            }
        }




        /// <summary>
        /// Creates an instance of the type named by FormPath through reflection, or returns null
        /// when Type.GetType cannot resolve the name. Type.GetType needs an assembly-qualified name
        /// unless the type is in the calling assembly or mscorlib.
        /// </summary>
        private object GetUserControl(string FormPath, string prefix = "", params object[] ConstructorParameters)
        {

            Type type = Type.GetType(FormPath);
            if (type != null)
            {
                // The prefix reaches a constructor only when voucher series are enabled and a
                // non-empty prefix is given; otherwise the form is built with no arguments.
                if (GlobalSetting.EnableVoucherSeries == 1 && !string.IsNullOrEmpty(prefix))
                {
                    // With several constructors, the first one that takes parameters is called
                    // with the prefix as its only argument, so it must accept exactly one
                    // string-compatible argument. If none takes parameters, the result is null.
                    if (type.GetConstructors().Length > 1)
                        return type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length != 0)?.Invoke(new object[] { prefix });
                    else
                    {

                        // With a single constructor, the prefix is dropped. Type.EmptyTypes is an
                        // empty array, so it acts as an empty argument list, and that constructor
                        // must be parameterless.
                        var constructor = type.GetConstructors()[0];
                        return constructor.Invoke(Type.EmptyTypes);
                    }
                }
                else
                {
                    // Without a prefix the same rule holds: the first constructor is called with
                    // no arguments and must be parameterless.
                    var constructor = type.GetConstructors()[0];
                    return constructor.Invoke(Type.EmptyTypes);
                }




            }
            return null;
        }
        /// <summary>
        /// Carries the source report's filters into the drill target before the menu parameters are
        /// applied; only the properties listed here are copied.
        /// </summary>
        private void CopyPreviousReportProperty(ReportSelectionViewModel source, ReportSelectionViewModel destination)
        {

            // For Bank Status, the target range runs from the start of the current fiscal year up
            // to the source's DATE1 rather than repeating the source range.
            if (new string[] { "Bank Status" }.Any(x => x.Equals(source.ReportName)))
            {
                destination.DATE1 = GlobalClass.CurFiscalYear.BeginDate;
                destination.DATE2 = source.DATE1;
            }
            else
            {
                destination.DATE1 = source.DATE1;
                destination.DATE2 = source.DATE2;
            }
            // PLEDGER_ACID is copied and also resolved to the matching account from the source's
            // AccountList. SELECTEDACID becomes null when that list is null or no account matches.
            destination.ACID = source.ACID;
            destination.PLEDGER_ACID = source.PLEDGER_ACID;
            destination.SELECTEDACID = source.AccountList?.FirstOrDefault(x => x.ACID == source.PLEDGER_ACID);
            destination.MCODE = source.MCODE;
            destination.MENUCAT = source.MENUCAT;
            destination.CUSTOMER_ACID = source.CUSTOMER_ACID;
            destination.CUSTOMER = source.CUSTOMER;
            destination.MGROUP = source.MGROUP;
            destination.PTYPE = source.PTYPE;
            destination.DIVISION = source.DIVISION;
            destination.WAREHOUSE = source.WAREHOUSE;
            destination.AREA_ID = source.AREA_ID;
            destination.CATEGORY_ID = source.CATEGORY_ID;

        }

        /// <summary>
        /// Copies every readable public property of the source onto the writable property of the
        /// same name on the destination, skipping DataContext and DialogWindow.
        /// </summary>
        private void CopyProperty(ReportSelectionViewModel source, ReportSelectionViewModel destination)
        {
            try
            {
                var readable = source.GetType().GetProperties().Where(x => x.CanRead).ToList();
                var writable = destination.GetType().GetProperties().Where(x => x.CanWrite).ToList();
                foreach (var sprop in readable)
                {
                    if (writable.Any(x => x.Name == sprop.Name))
                    {
                        var dProp = writable.First(x => x.Name == sprop.Name);
                        // These two properties are skipped, so the destination keeps its own
                        // values for them.
                        if (dProp.Name == "DataContext") { continue; }
                        if (dProp.Name == "DialogWindow") { continue; }
                        if (dProp.CanWrite)
                        {
                            dProp.SetValue(destination, sprop.GetValue(source, null), null);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The first property that fails ends the copy. Properties already set stay set,
                // and the error is reported under "CopyProperty".
                IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("CopyProperty", ex.Message, ex));
            }

        }
    }
}
