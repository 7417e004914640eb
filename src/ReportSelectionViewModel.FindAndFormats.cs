/*
 * Drives the report window's toolbar actions: find within a grid, reset saved parameters, export,
 * import or download the column format, export to PDF or Excel, pick a print-preview font, reopen
 * the criteria window, set date-range shortcuts and show a print preview. ExecuteSearchCommand
 * stores the grid in sfgridObjectForFind, and FindText, selectedFindColumn and FindNext work on
 * that grid afterwards, so the find dialog has to be opened first. The three format commands read
 * or replace the ReportColumnFormat rows keyed by ReportName, and import and download swap them
 * inside one transaction. The PDF and Excel exports both build their header from the left, central
 * and right line lists of HF above the exported grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImsPosLibrary.Helpers;
using POS.ViewModel;
using System.Windows;
using System.Data.SqlClient;

using Dapper;
using ImsPosLibraryCore.Helper;
using Xceed.Wpf.AvalonDock.Layout;
using Syncfusion.UI.Xaml.Grid;
using POS.UserInterfaces.Reports;
using System.Collections;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using System.IO;

using System.Windows.Documents;
using System.Windows.Controls;
using System.Drawing.Printing;
using System.Drawing;

using System.Windows.Media;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Newtonsoft.Json;
using System.Data.SqlTypes;
using System.Data;
using ExtendedComboBox;
using ImsPosLibraryCore.Models;
using POS.Library;

namespace POS
{
    public partial class ReportSelectionViewModel : BaseViewModelWithTree
    {
        #region Command Execution Methods

        /// <summary>
        /// Can-execute check that only mirrors EnableCanReportLoad, so the command it guards
        /// follows that flag.
        /// </summary>
        bool canLoadReportExecute(object obj)
        {
            return this.EnableCanReportLoad;
        }

        #region Find Next Command

        /// <summary>
        /// Each read makes a new RelayCommand with no can-execute check, so the button stays
        /// enabled even when no grid has been captured yet.
        /// </summary>
        public RelayCommand FindNextCommand
        {
            get
            {
                return new RelayCommand(ExecuteFindNextCommand);
            }
        }

        /// <summary>
        /// Moves to the next match of the current FindText in the grid captured by
        /// ExecuteSearchCommand, and does nothing while no grid has been captured.
        /// </summary>
        private void ExecuteFindNextCommand(object obj)
        {
            if (sfgridObjectForFind != null)
            {
                sfgridObjectForFind.SearchHelper.FindNext(FindText);
            }
        }

        #endregion

        #region Find Command

        #region Find Command Properties

        /// <summary>
        /// Header texts of the captured grid followed by "ALL", offered as the find dialog's column
        /// choices; PropertyChanged fires only when the list itself is replaced.
        /// </summary>
        public List<string> Columns
        {
            get { return _Columns; }
            set
            {
                _Columns = value;
                base.OnPropertyChanged("Columns");
            }
        }

        /// <summary>
        /// A non-empty value resets the search and scopes it to that column; a null or empty value
        /// is only stored and announced, and the current helper is kept.
        /// </summary>
        public string selectedFindColumn
        {
            get
            {
                return _selectedFindColumn;
            }
            set
            {
                _selectedFindColumn = value;

                if (!String.IsNullOrEmpty(value))
                {
                    // The old helper clears its highlights before it is discarded, and FindText is
                    // set to null through its setter, so the find box empties before the new
                    // helper exists.
                    sfgridObjectForFind.SearchHelper.ClearSearch();
                    this.FindText = null;
                    // A new SearchHelperExt is built for the named column and replaces the grid's
                    // helper, so later Search and FindNext calls go through it; this needs
                    // sfgridObjectForFind to be set already.
                    sfgridObjectForFind.SearchHelper = new SearchHelperExt(sfgridObjectForFind, value);
                }

                base.OnPropertyChanged("selectedFindColumn");
            }
        }

        public string selectedFindCondition
        {
            get
            {
                return _selectedFindCondition;
            }
            set
            {
                _selectedFindCondition = value;
                base.OnPropertyChanged("selectedFindCondition");
            }
        }

        /// <summary>
        /// Every assignment searches at once, so typing in the find box highlights and jumps live;
        /// with no captured grid the text is only stored.
        /// </summary>
        public string FindText
        {
            get
            {
                return _FindText;
            }
            set
            {
                _FindText = value;

                if (sfgridObjectForFind != null)
                {
                    // Search marks all matches in the grid, then FindNext moves to the next match
                    // of the same text.
                    sfgridObjectForFind.SearchHelper.Search(value);
                    sfgridObjectForFind.SearchHelper.FindNext(value);
                }
                base.OnPropertyChanged("FindText");
            }
        }

        #endregion

        /// <summary>
        /// Expects the grid itself as the command parameter and keeps it as the find target for the
        /// find properties and FindNext.
        /// </summary>
        void ExecuteSearchCommand(object obj)
        {
            sfgridObjectForFind = obj as SfDataGrid;

            // Column order of the grid gives the choice order, with "ALL" appended last.
            Columns = sfgridObjectForFind.Columns.Select(x => x.HeaderText).ToList();
            Columns.Add("ALL");

            // The dialog binds straight to this view model, and ShowDialog blocks until it closes.
            FindDialog dialog = new FindDialog()
            {
                DataContext = this
            };
            dialog.ShowDialog();
        }

        #region Find Text Command

        public RelayCommand FindTextCommand
        {
            get
            {
                return new RelayCommand(ExecuteFindText);
            }
        }

        private void ExecuteFindText(object obj)
        {
        }

        #endregion

        #region Reset Report Parameters

        /// <summary>
        /// Removes every ReportMaster row stored under ReportName; no matching rows is not an
        /// error, and the open window keeps its current values, which is why the message asks for a
        /// reload from the menu.
        /// </summary>
        private void ResetReportParameters(object obj)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    con.Execute("DELETE FROM ReportMaster WHERE ReportName = @ReportName", new { ReportName = this.ReportName });
                }

                MessageBox.Show("Report parameters reset successfully. Reload report from menu to load report.", "Reset Report Parameters", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Failures are only reported, showing the innermost exception's message, and are
                // not rethrown.
                MessageBox.Show(ex.GetBaseException().Message, "Reset Report Parameters", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Export Format

        /// <summary>
        /// Saves this report's ReportColumnFormat rows as a JSON array, the same content whichever
        /// extension is picked; the default file name is ReportName plus ".txt".
        /// </summary>
        private void ExportFormat(object obj)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.Filter = "Text File (*.txt)|*.txt|JSON File (*.json)|*.json";
                saveFileDialog.FileName = this.ReportName + ".txt";
                // Cancelling returns before any database access, so nothing is read or written.
                if (!(bool)saveFileDialog.ShowDialog())
                    return;
                using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // Dapper maps each selected column onto the ReportFormat property of the same
                    // name; a report with no rows writes an empty JSON array.
                    var x = con.Query<ReportFormat>("SELECT * FROM ReportColumnFormat WHERE RepName = @ReportName", new { ReportName = this.ReportName });
                    File.WriteAllText(saveFileDialog.FileName, Newtonsoft.Json.JsonConvert.SerializeObject(x));
                }

                MessageBox.Show("Report format exported successfully.", "Export Report Format", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Export Report Format", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Import Format

        /// <summary>
        /// Replaces this report's column format with the rows in a JSON file, such as one written
        /// by ExportFormat, and leaves the old rows in place if anything fails.
        /// </summary>
        private void ImportFormat(object obj)
        {
            try
            {
                var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.Filter = "JSON File (*.json)|*.json|Text File (*.txt)|*.txt";
                if (!(bool)openFileDialog.ShowDialog())
                    return;
                var READ_FORMAT = File.ReadAllText(openFileDialog.FileName);
                // The file is parsed before the connection opens, so a malformed file fails here
                // without touching the database.
                var x = JsonConvert.DeserializeObject<IEnumerable<ReportFormat>>(READ_FORMAT);
                using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // Opened explicitly because BeginTransaction needs an open connection.
                    con.Open();
                    using (SqlTransaction trans = con.BeginTransaction())
                    {
                        // Delete and insert share the transaction, so the report never commits
                        // with no format rows or with both old and new rows.
                        con.Execute("DELETE FROM ReportColumnFormat WHERE RepName = @ReportName", new { ReportName = this.ReportName }, transaction: trans);
                        // Dapper runs this insert once per element of x. RepName is set to
                        // ReportName first, so rows are stored under this report.
                        foreach (var item in x)
                            item.RepName = this.ReportName;
                        // Each @ parameter is read from the ReportFormat property of the same name
                        // for every element, so the JSON has to carry all these fields; missing
                        // ones arrive as default values.
                        con.Execute(@"INSERT INTO ReportColumnFormat(RepName, ColNo, ColHeader, ColPosition, Size, Visible, MappingName, StringFormat, Alignment, ColGroup, AllowMerge, ShowGroupSummary, GroupSummaryFunction, ShowTableSummary, TableSummaryFunction,HeaderOption) 
VALUES(@RepName, @ColNo, @ColHeader, @ColPosition, @Size, @Visible, @MappingName, @StringFormat, @Alignment, @ColGroup, @AllowMerge, @ShowGroupSummary, @GroupSummaryFunction, @ShowTableSummary, @TableSummaryFunction, @HeaderOption)",
 x,
   transaction: trans);
                        // Reached only when both statements succeed; on an exception the
                        // uncommitted transaction is disposed and rolled back, keeping the
                        // previous format.
                        trans.Commit();
                    }
                }

                MessageBox.Show("Report format imported successfully. Reload report to view changes.", "Import Report Format", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Import Report Format", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Download Format

        /// <summary>
        /// Same delete-then-insert replacement as ImportFormat, but the JSON comes from
        /// UpdateModule.GetReportFormat for ReportName; because the await sits inside the try, a
        /// failed download is also reported through the message box.
        /// </summary>
        private async void DownloadFormat(object obj)
        {
            try
            {
                var downloadString = await UpdateModule.GetReportFormat(this.ReportName, "POS Backend Update");
                var x = JsonConvert.DeserializeObject<IEnumerable<ReportFormat>>(downloadString);
                using (SqlConnection con = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    con.Open();
                    using (SqlTransaction trans = con.BeginTransaction())
                    {
                        con.Execute("DELETE FROM ReportColumnFormat WHERE RepName = @ReportName", new { ReportName = this.ReportName }, transaction: trans);
                        // The downloaded rows are inserted as they are, one insert per element,
                        // inside the same transaction as the delete.
                        con.Execute(@"INSERT INTO ReportColumnFormat(RepName, ColNo, ColHeader, ColPosition, Size, Visible, MappingName, StringFormat, Alignment, ColGroup, AllowMerge, ShowGroupSummary, GroupSummaryFunction, ShowTableSummary, TableSummaryFunction,HeaderOption) 
VALUES(@RepName, @ColNo, @ColHeader, @ColPosition, @Size, @Visible, @MappingName, @StringFormat, @Alignment, @ColGroup, @AllowMerge, @ShowGroupSummary, @GroupSummaryFunction, @ShowTableSummary, @TableSummaryFunction, @HeaderOption)",
 x,
   transaction: trans);
                        trans.Commit();
                    }
                }

                MessageBox.Show("Report format imported successfully. Reload report to view changes.", "Import Report Format", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Import Report Format", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        #endregion

        #region Export To PDF

        /// <summary>
        /// Builds a landscape PDF of the grid passed as the parameter, with the HF header on each
        /// page, then asks where to save it.
        /// </summary>
        private void ExportToPDF(object obj)
        {
            SfDataGrid sfGrid = obj as SfDataGrid;
            sfGrid.PrintSettings.AllowColumnWidthFitToPrintPage = false;

            GetPrintPreviewComponent();

            //Preview
            PreviewWindow preview = new PreviewWindow(this);
            preview.PrintPreviewArea.PrintManagerBase = new CustomPrintManager(sfGrid);

            PdfExportingOptions pdfOption = new PdfExportingOptions();
            // Scales the columns into the page width, so wide reports shrink instead of running
            // onto extra pages sideways.
            pdfOption.FitAllColumnsInOnePage = true;

            PdfDocument docs = new PdfDocument();

            //Initialize PdfPageTemplateElement for header   
            docs.PageSettings.Orientation = Syncfusion.Pdf.PdfPageOrientation.Landscape;
            // Orientation is set first because GetPdfHeader sizes its band from
            // PageSettings.Width; as the document template it is applied to every page, including
            // pages added by pagination.
            docs.Template.Top = GetPdfHeader(docs);

            PdfPage page = docs.Pages.Add();

            // Exports from sfGrid.View, so the PDF follows the grid's current sorting, filtering
            // and grouping.
            PdfGrid pdfGrid = sfGrid.ExportToPdfGrid(sfGrid.View, pdfOption);

            PdfGridLayoutFormat lFormat = new PdfGridLayoutFormat();
            // Paginate with FitPage makes rows that overflow the first page continue on new pages,
            // each carrying the template header.
            lFormat.Layout = PdfLayoutType.Paginate;
            lFormat.Break = PdfLayoutBreakType.FitPage;

            pdfGrid.Draw(page, new System.Drawing.PointF(), lFormat);

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Filter = "(*.pdf)|*.pdf";
            // The document is built before this dialog, so cancelling simply drops it.
            if (sfd.ShowDialog() != true)
                return;
            using (Stream stream = sfd.OpenFile())
            {
                docs.Save(stream);
            }

            if (System.Windows.MessageBox.Show("Do you want to view the File?", "PDF File has been created", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Information) == System.Windows.MessageBoxResult.Yes)
            {
                // UseShellExecute opens the file in whatever application is registered for .pdf.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
            }
        }

        #endregion

        /// <summary>
        /// Takes the chosen font's size, family name, bold and italic flags, and only these, into
        /// PrintPreviewFontSetting; a cancelled dialog changes nothing.
        /// </summary>
        private void ExecuteFontSetup(object obj)
        {
            System.Windows.Forms.FontDialog fnt = new System.Windows.Forms.FontDialog();
            if (fnt.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The WinForms font name is turned into a WPF FontFamily through the converter,
                // since the two font types differ.
                var f = new System.Windows.Media.FontFamilyConverter();
                PrintPreviewFontSetting.FontSize = fnt.Font.Size;
                PrintPreviewFontSetting.FontFamily = ((System.Windows.Media.FontFamily)f.ConvertFromString(fnt.Font.Name));
                if (fnt.Font.Bold == true)
                    PrintPreviewFontSetting.FontWeight = System.Windows.FontWeights.Bold;
                else
                    PrintPreviewFontSetting.FontWeight = System.Windows.FontWeights.Normal;
                if (fnt.Font.Italic == true)
                    PrintPreviewFontSetting.FontStyle = System.Windows.FontStyles.Italic;
                else
                    PrintPreviewFontSetting.FontStyle = System.Windows.FontStyles.Normal;
            }
        }

        #region Export To Excel

        /// <summary>
        /// Exports the grid to an Excel workbook, writes the HF header lines into the rows above
        /// it, then offers to save and open the file.
        /// </summary>
        private void ExecuteSaveToExcelCommand(object obj)
        {
            var sfGrid = obj as SfDataGrid;

            if (sfGrid == null)
                return;

            // Header rows plus two spacer rows; the grid starts below the central lines and the
            // taller side part. Example: 2 central, 3 left and 1 right give 2 + 3 + 3 = 8, so the
            // grid export starts at row 8.
            int StartIndex = this.HF.HeaderCentralPart.Count + Math.Max(this.HF.HeaderLeftPart.Count, this.HF.HeaderRightPart.Count) + 3;

            ExcelExportingOptions exportingOptions = new ExcelExportingOptions();
            // ExportMode.Value writes raw cell values rather than display text, and
            // CellExportingHandler adjusts each record cell as it is written.
            exportingOptions.ExportMode = ExportMode.Value;
            exportingOptions.StartRowIndex = StartIndex;
            exportingOptions.ExportStackedHeaders = true;
            exportingOptions.CellsExportingEventHandler = CellExportingHandler;

            //Export to Excel document and save
            ExcelEngine engine;
            engine = sfGrid.ExportToExcel(sfGrid.View, exportingOptions);
            var WB = engine.Excel.Workbooks[0];

            // Range takes one-based indexes, so this sets row height 15 from worksheet row
            // StartIndex through the count of the sheet's rows, across the grid's column count.
            WB.Worksheets[0].Range[StartIndex, 1, WB.Worksheets[0].Rows.Count(), sfGrid.Columns.Count].RowHeight = 15;
            // Rows is zero-based, so index StartIndex - 1 is worksheet row StartIndex, the first
            // row of the range sized above.
            WB.Worksheets[0].Range.Rows[StartIndex - 1].CellStyle.Font.Bold = true;

            // Left lines go in column A just below the central lines; with 2 central lines,
            // zero-based rows 2, 3, 4 are worksheet rows 3, 4, 5.
            int rowIndex = this.HF.HeaderCentralPart.Count;
            #region Left Header
            foreach (var item in this.HF.HeaderLeftPart)
            {
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].Text = item.Text;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].WrapText = false;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].CellStyle.Font.Bold = true;
                // Setting the width on this cell widens all of column A to 30.
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].ColumnWidth = 30;
                rowIndex++;
            }
            #endregion
            #region Central Header
            rowIndex = 0;
            foreach (var item in this.HF.HeaderCentralPart)
            {
                // The one-based row rowIndex + 1 is the same sheet row as the zero-based
                // Rows[rowIndex] written next; it is merged across as many columns as the grid
                // has, so the centered text spans the table.
                WB.Worksheets[0].Range[rowIndex + 1, 1, rowIndex + 1, sfGrid.Columns.Count].Merge();
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].Text = item.Text;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].WrapText = false;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].CellStyle.Font.Bold = true;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[0].HorizontalAlignment = ExcelHAlign.HAlignCenter;
                rowIndex++;
            }
            #endregion
            #region Right Header
            // Right lines use the same rows as the left lines, starting right after the central
            // ones.
            rowIndex = this.HF.HeaderCentralPart.Count;
            foreach (var item in this.HF.HeaderRightPart)
            {
                // LastColumn is one-based, so subtracting one gives the zero-based Columns index
                // of the last column in that row's range, and the text lands at the right edge.
                var index = WB.Worksheets[0].Range.Rows[rowIndex].LastColumn - 1;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[index].Text = item.Text;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[index].WrapText = false;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[index].CellStyle.Font.Bold = true;
                WB.Worksheets[0].Range.Rows[rowIndex].Columns[index].ColumnWidth = 30;
                rowIndex++;
            }
            #endregion

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog()
            {
                Filter = "(*.xlsx)|*.xlsx"
            };
            // The workbook is saved only on confirmation; otherwise it is dropped without being
            // written.
            if (sfd.ShowDialog() == true)
            {
                using (Stream stream = sfd.OpenFile())
                {
                    WB.SaveAs(stream);
                }
                if (System.Windows.MessageBox.Show("Do you want to view the workbook?", "Workbook has been created", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Information) == System.Windows.MessageBoxResult.Yes)
                {
                    //Launching the Excel file using the default Application.[MS Excel Or Free ExcelViewer]
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs for each exported cell; only record cells are changed, so header and summary cells
        /// keep the default styling.
        /// </summary>
        private void CellExportingHandler(object sender, GridCellExcelExportingEventArgs e)
        {
            if (e.CellType == ExportCellType.RecordCell)
            {
                // A null value gives null here, which does not match string, so only non-null
                // string values receive the "Text" number format.
                if (e.CellValue?.GetType() == typeof(string))
                {
                    ((IExtendedFormat)e.Range.CellStyle).NumberFormat = "Text";
                }

                // When the row's TYPE field, read with "" as the fallback, equals "G", the cell is
                // bold, and because every cell of that row passes here the whole row is bold.
                if (e.NodeEntry is DataRowView && CsvToDataTable.GetFieldValue<string>((e.NodeEntry as DataRowView).Row, "TYPE", "") == "G")
                {
                    ((IExtendedFormat)e.Range.CellStyle).Font.Bold = true;
                }
            }
        }

        #region Report Selection Command

        /// <summary>
        /// Only when a criteria window was passed in, a fresh report window and view model are
        /// created with the same reportMaster and LDP, every criteria value is copied across, and
        /// the window is shown modally.
        /// </summary>
        void ExecuteSelectionCommand(object obj)
        {
            try
            {
                if (DialogWindow != null)
                {
                    // The criteria window closed when the report was run, so the report's window is made again.
                    Window dialog = new Models.ContextMenuRepository().GenerateReportUI(ReportName, LDP);
                    ReportSelectionViewModel selectionVM = new ReportSelectionViewModel(this.reportMaster, this.LDP, dialog, true)
                    {
                        DATE1 = this.DATE1,
                        DATE2 = this.DATE2,
                        DIVISION = this.DIVISION,
                        WAREHOUSE = this.WAREHOUSE,
                        ACID = this.ACID,
                        SUPPLIER_ACID = this.SUPPLIER_ACID,
                        CUSTOMER_ACID = this.CUSTOMER_ACID,
                        CUSTOMER = this.CUSTOMER,
                        PLEDGER_ACID = this.PLEDGER_ACID,
                        PTYPE = this.PTYPE,
                        MCODE = this.MCODE,
                        MGROUP = this.MGROUP,
                        MENUCAT = this.MENUCAT,
                        ChkParams = this.ChkParams,
                        OptParams = this.OptParams,
                        AMOUNT = this.AMOUNT,
                        D1 = this.D1,
                        D2 = this.D2,
                        D3 = this.D3,
                        D4 = this.D4,
                        D5 = this.D5,
                        D6 = this.D6,
                        ACTYPE = this.ACTYPE,
                        PATH = this.PATH,
                        PARENT = this.PARENT,
                        AGE = this.AGE,
                        OSTOCK = this.OSTOCK,
                        CSTOCK = this.CSTOCK,
                        fixedReportParams = this.fixedReportParams,
                        SELECTEDMENUITEM = this.SELECTEDMENUITEM,
                        SELECTEDACID = this.SELECTEDACID,
                        SELECTEDACIDLIST = this.SELECTEDACIDLIST,
                        GroupLevel = this.GroupLevel,
                        WAREHOUSETO = this.WAREHOUSETO,
                        CostCenterCheck = this.CostCenterCheck,
                        SELECTEDITEMLIST = this.SELECTEDITEMLIST,
                        TIME1 = this.TIME1,
                        TIME2 = this.TIME2,
                        VNO1 = this.VNO1,
                        VNO2 = this.VNO2,
                        AttributeName = this.AttributeName,
                        AttributeValue = this.AttributeValue,
                        AREA_ID = this.AREA_ID,
                        CATEGORY_ID = this.CATEGORY_ID,
                        FROM_BRANCH = this.FROM_BRANCH,
                        TO_BRANCH = this.TO_BRANCH
                    };
                    // Called after the initializer, so it runs only once all copied values are in
                    // place.
                    selectionVM.SetPropertyChanged();
                    // Cost centers are matched by name; only checked ones are copied, and
                    // unchecked entries in the new list keep their own state.
                    if (this.CostCenterList != null)
                    {
                        foreach (var cc in this.CostCenterList.Where(x => x.IsChecked == true))
                        {
                            // First throws when the new list has no entry of that name; the catch
                            // shows the message and the window is never shown.
                            selectionVM.CostCenterList.First(x => x.CostCenterName == cc.CostCenterName).IsChecked = true;
                        }
                    }
                    dialog.DataContext = selectionVM;
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Only the top exception's message is shown here, unlike the format commands,
                // which show the base exception.
                MessageBox.Show(ex.Message);
            }

        }

        #endregion

        #endregion
        #region Date Selection Command

        /// <summary>
        /// Begins at the fiscal year start and ends today, or at the fiscal year end once today has
        /// passed it, so the range never runs past the year.
        /// </summary>
        void ExecuteDateSelectionThisYear(object obj)
        {
            DATE1 = GlobalClass.CurFiscalYear.BeginDate;
            // Compare returns zero or more when the end date is today or later, so today is used
            // while the year is still running.
            DATE2 = (DateTime.Compare(GlobalClass.CurFiscalYear.EndDate, DateTime.Today) >= 0) ? DateTime.Today : GlobalClass.CurFiscalYear.EndDate;
        }
        /// <summary>
        /// When today is past the fiscal year end, both dates stay as they are; otherwise the range
        /// runs from the first of the current month to today.
        /// </summary>
        void ExecuteDateSelectionThisMonth(object obj)
        {
            if (DateTime.Today > GlobalClass.CurFiscalYear.EndDate)
                return;
            DATE1 = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            DATE2 = DateTime.Today;
        }
        /// <summary>
        /// Same fiscal-year guard as above; subtracting 7 days means the range spans eight calendar
        /// dates counting both ends.
        /// </summary>
        void ExecuteDateSelectionThisWeek(object obj)
        {
            if (DateTime.Today > GlobalClass.CurFiscalYear.EndDate)
                return;
            DATE1 = DateTime.Today.Subtract(TimeSpan.FromDays(7));
            DATE2 = DateTime.Today;
        }
        #endregion
        #region Drill Down To Voucher Command
        void DrillToVoucher(object obj)
        {
        }
        #endregion
        #region Show Print Preview
        /// <summary>
        /// Stores the parameter grid in grid, prints at the columns' own widths with stacked
        /// headers included, and opens the preview through CustomPrintManager as a modal window.
        /// </summary>
        void ShowPrintPreview(object obj)
        {
            grid = obj as SfDataGrid;
            grid.PrintSettings.AllowColumnWidthFitToPrintPage = false;
            grid.PrintSettings.CanPrintStackedHeaders = true;

            GetPrintPreviewComponent();

            //Preview
            PreviewWindow preview = new PreviewWindow(this);
            preview.PrintPreviewArea.PrintManagerBase = new CustomPrintManager(grid);
            preview.ShowDialog();
        }
        #endregion

        #endregion

        /// <summary>
        /// Draws the three header line lists into a band 120 high and as wide as the page, each
        /// list starting again at the top of the band.
        /// </summary>
        private PdfPageTemplateElement GetPdfHeader(PdfDocument option)
        {
            // Page width is read here, so the caller must set orientation beforehand for the band
            // to span a landscape page.
            PdfPageTemplateElement header = new PdfPageTemplateElement(option.PageSettings.Width, 120);

            double top = 0;
            foreach (var item in HF.HeaderLeftPart)
            {
                // Each line gets a rectangle as wide as the band and 120 high starting at top;
                // vertical Middle centres the line in that rectangle, so the left and right lines
                // sit lower than the central lines, which set no vertical alignment.
                header.Graphics.DrawString(item.Text,
                    new PdfTrueTypeFont(new System.Drawing.Font(item.Font,
                        Convert.ToSingle(item.FontSize))),
                    PdfBrushes.Black,
                    new RectangleF(0, Convert.ToSingle(top), header.Width, header.Height),
                    new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle));
                // Lines step down by font size plus 5; sizes 12 then 10 put the second line's
                // rectangle at 17 and a third at 32.
                top += item.FontSize + 5;
            }
            top = 0;

            foreach (var item in HF.HeaderRightPart)
            {
                // Same full-width rectangles as the left lines, right-aligned, so left and right
                // lines share vertical positions.
                header.Graphics.DrawString(item.Text,
                    new PdfTrueTypeFont(new System.Drawing.Font(item.Font,
                        Convert.ToSingle(item.FontSize))),
                    PdfBrushes.Black,
                    new RectangleF(0, Convert.ToSingle(top), header.Width, header.Height),
                    new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle));
                top += item.FontSize + 5;
            }
            top = 0;
            foreach (var item in HF.HeaderCentralPart)
            {
                // Central lines are horizontally centred over the full band width, and wider text
                // can overlap the left or right lines drawn before.
                header.Graphics.DrawString(item.Text,
                    new PdfTrueTypeFont(new System.Drawing.Font(item.Font,
                        Convert.ToSingle(item.FontSize))),
                    PdfBrushes.Black,
                    new RectangleF(0, Convert.ToSingle(top), header.Width, header.Height),
                    new PdfStringFormat(PdfTextAlignment.Center));
                top += item.FontSize + 5;
            }
            return header;
        }
        #region Drill Down Ledger
        void DrillToLedger(object obj)
        {
        }
        #endregion
    }
}
