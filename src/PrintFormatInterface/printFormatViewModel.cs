/*
 * Backs a print-format editor with three jobs: a tree of stored bill formats, panels for editing
 * one format's header, table and footer, and JSON import and export of the whole printformat
 * table. BuildTree reads the format names and builds one subtree per format. Selecting a node runs
 * ATree_PropertyChanged, which resolves the format name, loads its parts into FormatHeader,
 * FormatTable and FormatFooter through printDynamicBill, and switches the Visible flags for the
 * chosen section. The add and remove commands change those three objects in place, often by first
 * gathering cells in a staging collection and then moving them into a new row. SaveMethod
 * serializes the three parts to JSON, stores them under SelectedFormatName and shows a rendered
 * preview, so a format must be picked in the tree before saving.
 */
using Dapper;
using ExcelDataReader;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using POS.PrintFormatInterface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace POS.PrintFormatInterface
{
    /// <summary>
    /// Tree handling and the button actions (SetAction, NewMethod, EditMethod, SaveMethod,
    /// UndoMethod, ExecuteUndo) come from BaseViewModelWithTree; this class overrides some of them
    /// and adds the format-specific commands.
    /// </summary>
    public class printFormatViewModel : BaseViewModelWithTree
    {
        /// <summary>
        /// The constructor wires each command to the Execute method of matching name. Commands that
        /// take a row or cell cast the parameter to TextRow, MultiText or SingleText, so binding an
        /// item of another type throws InvalidCastException.
        /// </summary>
        public RelayCommand AddTitleCommand { get; set; }
        public RelayCommand AddMultiTextCommand { get; set; }
        public RelayCommand FooterAddMultiTextCommand { get; set; }
        public RelayCommand AddMultiColumnCommand { get; set; }
        public RelayCommand AddFooterMultiColumnCommand { get; set; }
        public RelayCommand AddMultiColumnDataGridData { get; set; }
        public RelayCommand AddFooterMultiColumnDataGridData { get; set; }
        public RelayCommand RemoveTitleButtonCommand { get; set; }
        public RelayCommand RemoveMultiTextButtonCommand { get; set; }
        public RelayCommand RemoveFooterMultiTextButtonCommand { get; set; }
        public RelayCommand RemovecColFromTempGrid { get; set; }
        public RelayCommand RemoveColFromOriginalGrid { get; set; }
        public RelayCommand RemoveMultiColumnLines { get; set; }
        public RelayCommand RemoveFooterColFromTempGrid { get; set; }
        public RelayCommand RemoveTableFooterColFromTempGrid { get; set; }
        public RelayCommand RemoveFooterColFromOriginalGrid { get; set; }
        public RelayCommand RemoveFooterMultiColumnLines { get; set; }
        public RelayCommand AddTableHeaderTitleCommand { get; set; }
        public RelayCommand RemoveTableHeaderTitleButtonCommand { get; set; }
        public RelayCommand AddTableGridFooterCommand { get; set; }
        public RelayCommand AddTableFooterToTempDataGrid { get; set; }
        public RelayCommand RemoveTableFooterColFromOriginalGrid { get; set; }
        public RelayCommand RemoveTableFooterData { get; set; }
        public RelayCommand SubmitTitleCommand { get; set; }

        /// <summary>
        /// Export writes every printformat row as a JSON array; import expects an array of objects
        /// carrying VNAME, printerType, paperwidth, header, table, footer, printType and pdfData.
        /// </summary>
        public RelayCommand ImportButtonCommand { get; set; }
        public RelayCommand ExportButtonCommand { get; set; }

        /// <summary>
        /// Shared data-access instance used for the name list, saving a name or a format, and the
        /// voucher lookup; InsertFormatToDataBase and GetPrintFormat create their own instances
        /// instead.
        /// </summary>
        DataAccessForPrintFormat PFDataAccessObject = new DataAccessForPrintFormat();
        private Format _Root;
        /// <summary>
        /// Top node named "Formats", created anew by every BuildTree; its children are the
        /// per-format subtrees.
        /// </summary>
        public Format Root
        {
            get { return _Root; }
            set
            {
                _Root = value;
                this.OnPropertyChanged("Root");
            }
        }


        public ObservableCollection<Format> _PrintFormatTreeList;
        /// <summary>
        /// Holds only Root. BuildTree replaces the whole collection rather than clearing it, so the
        /// setter's change notice is what rebinds the tree.
        /// </summary>
        public ObservableCollection<Format> PrintFormatTreeList
        {
            get { return _PrintFormatTreeList; }
            set
            {
                _PrintFormatTreeList = value;
                this.OnPropertyChanged("PrintFormatTreeList");
            }
        }
        /// <summary>
        /// The seven section flags, this one through VisibleTableFooters, are switched as a group
        /// by tree selection, NewMethod and SaveMethod; the constructor sets only this one.
        /// </summary>
        private bool _VisibleTitle;
        public bool VisibleTitle
        {
            get { return _VisibleTitle; }
            set
            {
                _VisibleTitle = value;
                this.OnPropertyChanged("VisibleTitle");
            }
        }
        private bool _VisibleMultiTextLines;
        public bool VisibleMultiTextLines
        {
            get { return _VisibleMultiTextLines; }
            set
            {
                _VisibleMultiTextLines = value;
                this.OnPropertyChanged("VisibleMultiTextLines");
            }
        }
        private bool _VisibleMultiColumnLines;
        public bool VisibleMultiColumnLines
        {
            get { return _VisibleMultiColumnLines; }
            set
            {
                _VisibleMultiColumnLines = value;
                this.OnPropertyChanged("VisibleMultiColumnLines");
            }
        }
        private bool _VisibleFooterMultiColumnLines;
        public bool VisibleFooterMultiColumnLines
        {
            get { return _VisibleFooterMultiColumnLines; }
            set
            {
                _VisibleFooterMultiColumnLines = value;
                this.OnPropertyChanged("VisibleFooterMultiColumnLines");
            }
        }
        private bool _VisibleFooterMultiTextLines;
        public bool VisibleFooterMultiTextLines
        {
            get { return _VisibleFooterMultiTextLines; }
            set
            {
                _VisibleFooterMultiTextLines = value;
                this.OnPropertyChanged("VisibleFooterMultiTextLines");
            }
        }

        bool _VisibleTableHeader;
        public bool VisibleTableHeader
        {
            get { return _VisibleTableHeader; }
            set
            {
                _VisibleTableHeader = value;
                this.OnPropertyChanged("VisibleTableHeader");
            }
        }

        private bool _VisibleTableFooters;
        public bool VisibleTableFooters
        {
            get { return _VisibleTableFooters; }
            set
            {
                _VisibleTableFooters = value;
                this.OnPropertyChanged("VisibleTableFooters");
            }
        }

        private bool _VisibleTitleSubmitPart;
        /// <summary>
        /// Shows the new-format name entry; NewMethod turns it on and a successful
        /// ExecuteSubmitTitleCommand turns it off.
        /// </summary>
        public bool VisibleTitleSubmitPart
        {
            get { return _VisibleTitleSubmitPart; }
            set
            {
                _VisibleTitleSubmitPart = value;
                this.OnPropertyChanged("VisibleTitleSubmitPart");
            }
        }

        private bool _VisibleRichTextBox;
        /// <summary>
        /// Set by a successful SaveMethod so the rendered preview in RichTextBoxContent is shown.
        /// </summary>
        public bool VisibleRichTextBox
        {
            get { return _VisibleRichTextBox; }
            set
            {
                _VisibleRichTextBox = value;
                this.OnPropertyChanged("VisibleRichTextBox");
            }
        }

        /// <summary>
        /// All staging objects and collections are created before BuildTree runs, so every bound
        /// property has an object before the tree is built and the format names are loaded through
        /// PFDataAccessObject.
        /// </summary>
        public printFormatViewModel()
        {
            MultiColumnData = new ObservableCollection<SingleText>();
            this.AddTitleCommand = new RelayCommand(new Action<object>(this.ExecuteAddTitle));
            this.AddMultiTextCommand = new RelayCommand(new Action<object>(this.ExecuteAddMultiText));
            this.FooterAddMultiTextCommand = new RelayCommand(new Action<object>(this.ExecuteFooterAddMultiTextCommand));
            this.AddMultiColumnCommand = new RelayCommand(new Action<object>(this.ExecuteAddMultiColumn));
            this.AddMultiColumnDataGridData = new RelayCommand(new Action<object>(this.ExecuteAddMultiColumnDataGridData));
            this.RemoveTitleButtonCommand = new RelayCommand(new Action<object>(this.ExecuteTitleRemoveButton));
            this.RemoveMultiTextButtonCommand = new RelayCommand(new Action<object>(this.ExecuteRemoveMultiTextButton));
            this.RemoveFooterMultiTextButtonCommand = new RelayCommand(new Action<object>(this.ExecuteRemoveFooterMultiTextButtonCommand));
            this.RemovecColFromTempGrid = new RelayCommand(new Action<object>(this.ExecuteRemoveFromTempGrid));
            this.RemoveColFromOriginalGrid = new RelayCommand(new Action<object>(this.ExecuteRemoveColFromOriginalGrid));
            this.RemoveFooterColFromOriginalGrid = new RelayCommand(new Action<object>(this.ExecuteRemoveFooterColFromOriginalGrid));
            this.RemoveMultiColumnLines = new RelayCommand(new Action<object>(this.ExecuteRemoveMultiColumnLines));
            this.RemoveFooterMultiColumnLines = new RelayCommand(new Action<object>(this.ExecuteRemoveFooterMultiColumnLines));
            this.RemoveFooterColFromTempGrid = new RelayCommand(new Action<object>(this.ExecuteRemoveFooterColFromTempGrid));
            this.RemoveTableFooterColFromTempGrid = new RelayCommand(new Action<object>(this.ExecuteRemoveTableFooterColFromTempGrid));

            this.AddFooterMultiColumnCommand = new RelayCommand(new Action<object>(this.ExecuteAddFooterMultiColumnCommand));
            this.AddFooterMultiColumnDataGridData = new RelayCommand(new Action<object>(this.ExecuteAddFooterMultiColumnDataGridData));
            this.AddTableHeaderTitleCommand = new RelayCommand(new Action<object>(this.ExecuteAddTableHeaderTitleCommand));
            this.RemoveTableHeaderTitleButtonCommand = new RelayCommand(new Action<object>(this.ExecuteRemoveTableHeaderTitleButtonCommand));
            this.AddTableGridFooterCommand = new RelayCommand(new Action<object>(this.ExecuteAddTableGridFooterCommand));
            this.AddTableFooterToTempDataGrid = new RelayCommand(new Action<object>(this.ExecuteAddTableFooterToTempDataGrid));
            this.RemoveTableFooterColFromOriginalGrid = new RelayCommand(new Action<object>(this.ExecuteRemoveTableFooterColFromOriginalGrid));
            this.RemoveTableFooterData = new RelayCommand(new Action<object>(this.ExecuteRemoveTableFooterData));
            this.SubmitTitleCommand = new RelayCommand(new Action<object>(this.ExecuteSubmitTitleCommand));

            this.ImportButtonCommand = new RelayCommand(new Action<object>(this.ExecuteImportButtonCommand));
            this.ExportButtonCommand = new RelayCommand(new Action<object>(this.ExecuteExportButtonCommand));

            // The ToAdd and DataGridData items are what the entry fields edit. FormatHeader,
            // FormatTable and FormatFooter stay empty until a format is selected in the tree.
            TitleToAdd = new SingleText();
            TableFooterData = new SingleText();            
            TableHeaderTitleToAdd = new SingleText();
            FormatHeader = new Header();
            FormatTable = new TableText();
            FormatFooter = new Footer();

            MultiTextToAdd = new MultiText();
            FooterMultiTextToAdd = new MultiText();
            MultiColumnToAdd = new TextRow();
            FooterMultiColumnToAdd = new TextRow();
            TableFooterMultiColumnToAdd = new TextRow();
            TableMultiColumnToAdd = new TextRow();
            MultiColumnDataGridData = new SingleText();
            FooterMultiColumnDataGridData = new SingleText();
            FooterMultiColumnData = new ObservableCollection<SingleText>();
            TableFooterMultiColumnData = new ObservableCollection<SingleText>();
            this.BuildTree();
            VisibleTitle = false;
            SetHeader();
        }

        /// <summary>
        /// Reads a JSON file picked by the user and writes its formats to the database through
        /// InsertFormatToDataBase. Cancelling the dialog does nothing. Failures inside
        /// InsertFormatToDataBase come back as an error response whose message is shown as plain
        /// text. Exceptions from reading or parsing the file are caught here and shown with their
        /// innermost message.
        /// </summary>
        public void ExecuteImportButtonCommand(object obj)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "(*.json)|*.json";
                if ((bool)(dialog.ShowDialog()))
                {
                    var textData = File.ReadAllText(dialog.FileName);
                    // Parsed as a list of loosely typed objects, so a file whose top level is not
                    // an array fails here and lands in the catch.
                    dynamic item = JsonConvert.DeserializeObject<List<dynamic>>(textData);
                    var response = InsertFormatToDataBase(item);
                    if (response.status == "ok")
                    {
                        MessageBox.Show("Bill format imported successfully. Reload bill to view changes.", "Import Bill Format", MessageBoxButton.OK, MessageBoxImage.Information);
                        this.UndoMethod(null);
                    }
                    else
                        MessageBox.Show(response.result.ToString());
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Import Bill Format", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes every row returned by select * from printformat into the chosen file, with each
        /// column becoming a JSON property. The connection is never opened explicitly because
        /// Dapper's Query opens a closed connection itself.
        /// </summary>
        public void ExecuteExportButtonCommand(object obj)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "(*.json)|*.json";
                if((bool)(dialog.ShowDialog()))
                {
                    using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                    {
                        var data = conn.Query("select * from printformat", null);
                        File.WriteAllText(dialog.FileName, JsonConvert.SerializeObject(data));
                    }
                    MessageBox.Show("Bill format exported successfully.", "Export Bill Format", MessageBoxButton.OK, MessageBoxImage.Information);
                    this.UndoMethod(null);
                }
                

            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Export Bill Format", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces stored formats by name. For each imported object it deletes any printformat row
        /// with that VNAME and inserts the new one, both inside one transaction per format. Formats
        /// are committed one at a time, so if the third of five fails, the first two stay replaced
        /// and the last three are not touched. The exception message is returned with status
        /// "error" instead of being thrown.
        /// </summary>
        public FunctionResponse InsertFormatToDataBase(dynamic ImportedFormats)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    conn.Open();
                    DataAccessForPrintFormat PFdao = new DataAccessForPrintFormat();
                    var oldFormats = PFdao.GetPrintformatName();
                    foreach (dynamic Format in ImportedFormats)
                    {
                        var oldFormat = oldFormats.FirstOrDefault(x => x.vname.ToString() == Format.VNAME.ToString());
                        // Members are read by name from each dynamic object. String values that
                        // arrive as null are stored as empty strings by the insert below, while
                        // paperwidth has to convert to int.
                        string vname = Format.VNAME;
                        string printerType = Format.printerType;
                        int paperwidth = Format.paperwidth;
                        string header = Format.header;
                        string table = Format.table;
                        string footer = Format.footer;
                        string printType = Format.printType;
                        string pdfData = Format.pdfData;

                        using (SqlTransaction st = conn.BeginTransaction())
                        {
                            // Deleting first keeps one row per VNAME, so importing the same file
                            // twice leaves the same rows rather than duplicates. If a file holds
                            // two entries with the same VNAME, the later one is what remains.
                            conn.Execute("Delete from printformat where VNAME = @vname", new { vname = vname ?? "" }, st);
                            // The insert lists no columns, so the eight values must follow the
                            // table's own column order; paperwidth is sent as its text form.
                            conn.Execute("insert into printformat values (@vname,@printerType,@paperwidth,@header,@table,@footer,@printType,@pdfData)",
                                new
                                {
                                    vname = vname ?? "",
                                    printerType = printerType ?? "",
                                    paperwidth = paperwidth.ToString(),
                                    header = header ?? "",
                                    table = table ?? "",
                                    footer = footer ?? "",
                                    printType = printType ?? "",
                                    pdfData = pdfData ?? ""
                                }, st);
                            // If the delete or the insert throws, the transaction is disposed
                            // without this commit and rolls back, so that format's old row
                            // survives.
                            st.Commit();
                        }
                    }
                }
                return new FunctionResponse { status = "ok", result = "BillFormat Imported Successfully!! " };
            }
            catch(Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.Message.ToString() };
            }
        }

        public void ExecuteSubmitTitleCommand(object obj)
        {
            // The duplicate check uses the FormatName list cached by the last BuildTree call, not
            // a fresh query. An empty name is turned away before the check.
            if (string.IsNullOrWhiteSpace(FormatTitleName))
            {
                MessageBox.Show("Please enter a format name");
                return;
            }
            // The name is compared and stored in upper case. For example, typing "receipt" is
            // refused when "RECEIPT" is already in the list.
            if (FormatName.FirstOrDefault(x => x.vname == FormatTitleName.ToUpper()) != null)
            {
                MessageBox.Show("Sorry format name already exists");
                return;
            }
            // The tree and the cached name list are rebuilt after saving, so the new format
            // appears and counts in the next duplicate check. ExecuteUndo then runs and the typed
            // name is cleared.
            PFDataAccessObject.SaveFormatName(FormatTitleName.ToUpper(), FormatPaperWidth);
            this.BuildTree();
            this.ExecuteUndo(null);
            VisibleTitleSubmitPart = false;
            FormatTitleName = "";
        }

        /// <summary>
        /// Removes a whole grid-footer row from the loaded table.
        /// </summary>
        public void ExecuteRemoveTableFooterData(object obj)
        {
            this.FormatTable.gridFooters.Remove((TextRow)obj);
        }

        /// <summary>
        /// Removes one cell from whichever grid-footer row holds it by trying every row. Rows stay
        /// even when they are left with no cells. The row count is read once, which is enough
        /// because only cells are removed.
        /// </summary>
        public void ExecuteRemoveTableFooterColFromOriginalGrid(object obj)
        {
            int cnt = this.FormatTable.gridFooters.Count();
            for (int i = 0; i < cnt; i++)
            {
                this.FormatTable.gridFooters[i].cols.Remove((SingleText)obj);
            }
        }

        /// <summary>
        /// Removes a cell from the table-footer staging list before it becomes a row; the loaded
        /// table is untouched.
        /// </summary>
        public void ExecuteRemoveTableFooterColFromTempGrid(object obj)
        {
            this.TableFooterMultiColumnData.Remove((SingleText)obj);
        }

        /// <summary>
        /// Stages the cell being edited for the next grid-footer row. A null text becomes an empty
        /// string first. A fresh SingleText then replaces the field so later typing does not change
        /// the staged cell.
        /// </summary>
        public void ExecuteAddTableFooterToTempDataGrid(object obj)
        {
            if (this.TableFooterData.text == null)
                this.TableFooterData.text = "";
            this.TableFooterMultiColumnData.Add(this.TableFooterData);
            this.TableFooterData = new SingleText();
        }

        /// <summary>
        /// Moves every staged cell, in order, into TableFooterMultiColumnToAdd and appends that row
        /// to the table's grid footers, even when nothing is staged. For example, staging cells A,
        /// B and C gives one new footer row A|B|C. The row is then replaced with a new one so the
        /// next add does not append into the stored row, and the staging list is replaced so its
        /// setter's notice rebinds the grid.
        /// </summary>
        public void ExecuteAddTableGridFooterCommand(object obj)
        {
            foreach (var item in TableFooterMultiColumnData)
            {
                TableFooterMultiColumnToAdd.cols.Add(item);
            }
            this.FormatTable.gridFooters.Add(TableFooterMultiColumnToAdd);
            TableFooterMultiColumnToAdd = new TextRow();
            TableFooterMultiColumnData = new ObservableCollection<SingleText>();
        }

        /// <summary>
        /// Header columns are single cells added one at a time without staging; this removes one of
        /// them.
        /// </summary>
        public void ExecuteRemoveTableHeaderTitleButtonCommand(object obj)
        {
            this.FormatTable.headercolumns.Remove((SingleText)obj);
        }

        /// <summary>
        /// Appends the edited header column to the loaded table as it is, then gives the editor a
        /// new object so the stored one is not edited further.
        /// </summary>
        public void ExecuteAddTableHeaderTitleCommand(object obj)
        {
            this.FormatTable.headercolumns.Add(TableHeaderTitleToAdd);
            TableHeaderTitleToAdd = new SingleText();
        }
        /// <summary>
        /// Removes one line from the loaded footer's multi-text lines.
        /// </summary>
        public void ExecuteRemoveFooterMultiTextButtonCommand(object obj)
        {
            this.FormatFooter.multiTextLines.Remove((MultiText)obj);
        }

        /// <summary>
        /// Same add-then-replace steps as ExecuteAddTableHeaderTitleCommand, here for a footer
        /// multi-text line.
        /// </summary>
        public void ExecuteFooterAddMultiTextCommand(object obj)
        {
            this.FormatFooter.multiTextLines.Add(FooterMultiTextToAdd);
            FooterMultiTextToAdd = new MultiText();
        }
        /// <summary>
        /// Removes a whole multi-column line from the loaded footer.
        /// </summary>
        public void ExecuteRemoveFooterMultiColumnLines(object obj)
        {
            this.FormatFooter.multiColumnLines.Remove((TextRow)obj);
        }

        /// <summary>
        /// Same search through every row as ExecuteRemoveTableFooterColFromOriginalGrid, here for
        /// the footer's multi-column lines.
        /// </summary>
        public void ExecuteRemoveFooterColFromOriginalGrid(object obj)
        {
            int cnt = this.FormatFooter.multiColumnLines.Count();
            for (int i = 0; i < cnt; i++)
            {
                this.FormatFooter.multiColumnLines[i].cols.Remove((SingleText)obj);
            }
        }
        /// <summary>
        /// Stages a cell for the next footer multi-column line. Unlike the table-footer path, a
        /// null text is kept as null.
        /// </summary>
        public void ExecuteAddFooterMultiColumnDataGridData(object obj)
        {
            this.FooterMultiColumnData.Add(FooterMultiColumnDataGridData);
            FooterMultiColumnDataGridData = new SingleText();
        }

        /// <summary>
        /// Same flow as ExecuteAddTableGridFooterCommand, building a footer multi-column line from
        /// FooterMultiColumnData.
        /// </summary>
        public void ExecuteAddFooterMultiColumnCommand(object obj)
        {
            foreach (var item in FooterMultiColumnData)
            {
                FooterMultiColumnToAdd.cols.Add(item);
            }
            this.FormatFooter.multiColumnLines.Add(FooterMultiColumnToAdd);
            FooterMultiColumnToAdd = new TextRow();
            FooterMultiColumnData = new ObservableCollection<SingleText>();
        }


        /// <summary>
        /// Removes a cell from the footer staging list only.
        /// </summary>
        public void ExecuteRemoveFooterColFromTempGrid(object obj)
        {
            this.FooterMultiColumnData.Remove((SingleText)obj);
        }

        /// <summary>
        /// Removes a whole multi-column line from the loaded header.
        /// </summary>
        public void ExecuteRemoveMultiColumnLines(object obj)
        {
            this.FormatHeader.multiColumnLines.Remove((TextRow)obj);
        }

        /// <summary>
        /// Same search through every row as the table and footer versions, here for the header's
        /// multi-column lines.
        /// </summary>
        public void ExecuteRemoveColFromOriginalGrid(object obj)
        {
            int cnt = this.FormatHeader.multiColumnLines.Count();
            for (int i = 0; i < cnt; i++)
            {
                this.FormatHeader.multiColumnLines[i].cols.Remove((SingleText)obj);
            }
        }

        /// <summary>
        /// Removes a cell from the header staging list only.
        /// </summary>
        public void ExecuteRemoveFromTempGrid(object obj)
        {
            this.MultiColumnData.Remove((SingleText)obj);
        }

        /// <summary>
        /// Removes one line from the loaded header's multi-text lines.
        /// </summary>
        public void ExecuteRemoveMultiTextButton(object obj)
        {
            this.FormatHeader.multiTextLines.Remove((MultiText)obj);
        }

        /// <summary>
        /// Removes one title from the loaded header.
        /// </summary>
        public void ExecuteTitleRemoveButton(object obj)
        {
            this.FormatHeader.titles.Remove((SingleText)obj);
        }

        /// <summary>
        /// Stages a cell for the next header multi-column line and starts a new one for editing.
        /// </summary>
        public void ExecuteAddMultiColumnDataGridData(object obj)
        {
            this.MultiColumnData.Add(MultiColumnDataGridData);
            MultiColumnDataGridData = new SingleText();
        }

        /// <summary>
        /// Appends the edited title to the header, then replaces the editor object so the stored
        /// title is not changed by further typing.
        /// </summary>
        public void ExecuteAddTitle(object obj)
        {
            this.FormatHeader.titles.Add(TitleToAdd);
            TitleToAdd = new SingleText();
        }

        /// <summary>
        /// Same add-then-replace steps for a header multi-text line.
        /// </summary>
        public void ExecuteAddMultiText(object obj)
        {
            this.FormatHeader.multiTextLines.Add(MultiTextToAdd);
            MultiTextToAdd = new MultiText();
        }

        /// <summary>
        /// Builds a header multi-column line from the staged cells in order, in the same way as the
        /// footer and table-footer versions.
        /// </summary>
        public void ExecuteAddMultiColumn(object obj)
        {
            foreach (var item in MultiColumnData)
            {
                MultiColumnToAdd.cols.Add(item);
            }
            this.FormatHeader.multiColumnLines.Add(MultiColumnToAdd);
            MultiColumnToAdd = new TextRow();
            MultiColumnData = new ObservableCollection<SingleText>();
        }

        public void SetHeader()
        {
        }

        /// <summary>
        /// Loads a stored format into the editor by rendering it against one existing voucher. The
        /// voucher number comes from GetAnyOneVoucherNumber and the voucher type from a new
        /// TTrnMain. The four editor properties are replaced only when header, footer and table all
        /// came back, so a partial result leaves the previous format on screen. When rendering
        /// fails, printDynamicBill shows its own message and returns null.
        /// </summary>
        public void GetPrintFormat(string FormatName)
        {
            TTrnMain Tm = new TTrnMain();
            DataAccessForPrintFormat PFdao = new DataAccessForPrintFormat();
            string VCHRNO = PFdao.GetAnyOneVoucherNumber();
            var TP = printDynamicBill(Tm.VoucherType, VCHRNO, GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID, FormatName);
            if (TP.header != null && TP.footer != null && TP.table != null)
            {
                this.FormatHeader = TP.header;
                this.FormatFooter = TP.footer;
                this.FormatPaperWidth = TP.paperwidth;
                this.FormatTable = TP.table;
            }
        }
        /// <summary>
        /// Format names as last read by BuildTree; ExecuteSubmitTitleCommand checks for duplicates
        /// against this list.
        /// </summary>
        List<Format> FormatName;
        /// <summary>
        /// Rebuilds the whole tree from the stored names, creating a new collection and a new Root
        /// every time, so the previous node objects are dropped. Every node is hooked to
        /// ATree_PropertyChanged, which is how selecting a node loads a format.
        /// </summary>
        public void BuildTree()
        {
            FormatName = PFDataAccessObject.GetPrintformatName();
            PrintFormatTreeList = new ObservableCollection<Format>();
            Root = new Format { vname = "Formats" };
            Root.PropertyChanged += ATree_PropertyChanged;

            foreach (Format child in FormatName)
            {
                this.LoadFormat(Root, child);
            }
            PrintFormatTreeList.Add(Root);
        }
        /// <summary>
        /// Builds one format's subtree: the format node, then Header (Title, Multi Text Lines,
        /// Multi Column Lines), Table (Headers column, Grid Footers) and Footer (MultiColumnLines,
        /// MultiTextLines). Every section and leaf node gets the list's Format as its Parent, not
        /// its section node, so a selected leaf resolves straight to the format name. These names
        /// are the exact strings ATree_PropertyChanged matches, so renaming one here needs the same
        /// change there.
        /// </summary>
        private void LoadFormat(Format Parent, Format children)
        {
            // If anything in this block throws, the empty catch drops this format and the tree
            // still shows the others.
            try
            {
                Format formatTitle = new Format
                {
                    vname = "Title",
                    Parent = children
                };
                formatTitle.PropertyChanged += ATree_PropertyChanged;

                Format formatMultiTextLines = new Format
                {
                    Parent = children,
                    vname = "Multi Text Lines"
                };
                formatMultiTextLines.PropertyChanged += ATree_PropertyChanged;

                Format formatMultiColumnLines = new Format
                {
                    vname = "Multi Column Lines",
                    Parent = children

                };
                formatMultiColumnLines.PropertyChanged += ATree_PropertyChanged;
                Format formatHeader = new Format();
                formatHeader.Children.Add(formatTitle);
                formatHeader.Children.Add(formatMultiTextLines);
                formatHeader.Children.Add(formatMultiColumnLines);
                formatHeader.vname = "Header";
                formatHeader.Parent = children;
                formatHeader.PropertyChanged += ATree_PropertyChanged;
                Format formatHeadersColumns = new Format
                {
                    vname = "Headers column",
                    Parent = children
                };
                formatHeadersColumns.PropertyChanged += ATree_PropertyChanged;

                Format formatfooters = new Format
                {
                    vname = "Grid Footers",
                    Parent = children
                };
                formatfooters.PropertyChanged += ATree_PropertyChanged;

                Format formatTable = new Format();
                formatTable.Children.Add(formatHeadersColumns);

                formatTable.Children.Add(formatfooters);
                formatTable.vname = "Table";
                formatTable.Parent = children;
                formatTable.PropertyChanged += ATree_PropertyChanged;

                // The footer leaves are spelled without spaces, which is the only thing that lets
                // the selection handler tell them apart from the header's "Multi Text Lines" and
                // "Multi Column Lines".
                Format formatFooterMultiColumnLines = new Format
                {
                    vname = "MultiColumnLines",
                    Parent = children
                };
                formatFooterMultiColumnLines.PropertyChanged += ATree_PropertyChanged;

                Format formatFooterMultiTextLines = new Format
                {
                    vname = "MultiTextLines",
                    Parent = children
                };
                formatFooterMultiTextLines.PropertyChanged += ATree_PropertyChanged;
                Format formatFooter = new Format();
                formatFooter.Children.Add(formatFooterMultiColumnLines);
                formatFooter.Children.Add(formatFooterMultiTextLines);
                formatFooter.vname = "Footer";
                formatFooter.Parent = children;
                formatFooter.PropertyChanged += ATree_PropertyChanged;

                // The format node is built from the list entry by Format's constructor and is the
                // only node whose Parent is Root.
                Format formatt = new Format(children);
                formatt.Children.Add(formatHeader);
                formatt.Children.Add(formatTable);
                formatt.Children.Add(formatFooter);
                formatt.Parent = Parent;
                formatt.PropertyChanged += ATree_PropertyChanged;

                Parent.Children.Add(formatt);
                Parent.PropertyChanged += ATree_PropertyChanged;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Reacts only when a node becomes selected. The format name comes from the node's
        /// position: the root gives "Formats", a format node gives its own NodeName, and any deeper
        /// node gives its Parent's NodeName, which LoadFormat set to the format. For example,
        /// selecting "Grid Footers" under a format sets SelectedFormatName to that format's
        /// NodeName, loads the format, then shows only the table-footer panel.
        /// </summary>
        protected virtual void ATree_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((e.PropertyName == "IsSelected") && ((sender as ITreeNode).IsSelected))
            {
                try
                {
                    Format selectedFormat = (sender as Format);
                    if (selectedFormat.NodeName == "Formats")
                        this.SelectedFormatName = selectedFormat.NodeName;
                    if (selectedFormat.Parent != null)
                    {
                        if (selectedFormat.Parent.NodeName == "Formats")
                            this.SelectedFormatName = selectedFormat.NodeName;
                        else
                            this.SelectedFormatName = selectedFormat.Parent.NodeName;
                    }
                    // The format is reloaded on every selection, even when moving between nodes of
                    // the same format, so unsaved edits to FormatHeader, FormatTable and
                    // FormatFooter can be replaced.
                    this.GetPrintFormat(SelectedFormatName);
                    // A format node shows all seven panels; for any other node the vname checks
                    // below decide.
                    if (selectedFormat.Parent != null && selectedFormat.Parent.NodeName.ToUpper() == "FORMATS")
                    {
                        this.VisibleTitle = true;
                        this.VisibleMultiTextLines = true;
                        this.VisibleMultiColumnLines = true;
                        this.VisibleFooterMultiColumnLines = true;
                        this.VisibleFooterMultiTextLines = true;
                        this.VisibleTableHeader = true;
                        this.VisibleTableFooters = true;
                    }
                    // Title shows only the title panel. Each branch sets all seven flags, so no
                    // panel left over from an earlier selection stays visible.
                    if (selectedFormat.vname.ToUpper() == "TITLE")
                    {
                        this.VisibleTitle = true;
                        this.VisibleMultiTextLines = false;
                        this.VisibleMultiColumnLines = false;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;
                    }
                    else if (selectedFormat.vname.ToUpper() == "MULTI TEXT LINES")
                    {
                        this.VisibleMultiTextLines = true;
                        this.VisibleTitle = false;
                        this.VisibleMultiColumnLines = false;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;

                    }
                    else if (selectedFormat.vname.ToUpper() == "MULTI COLUMN LINES")
                    {
                        this.VisibleMultiColumnLines = true;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;
                    }
                    else if (selectedFormat.vname.ToUpper() == "HEADER")
                    {
                        this.VisibleMultiColumnLines = true;
                        this.VisibleMultiTextLines = true;
                        this.VisibleTitle = true;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;
                    }
                    else if (selectedFormat.vname.ToUpper() == "MULTICOLUMNLINES")
                    {
                        this.VisibleMultiColumnLines = false;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;
                        this.VisibleFooterMultiColumnLines = true;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;
                    }
                    else if (selectedFormat.vname.ToUpper() == "MULTITEXTLINES")
                    {
                        this.VisibleMultiColumnLines = false;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = true;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;
                    }
                    else if (selectedFormat.vname.ToUpper() == "FOOTER")
                    {
                        this.VisibleFooterMultiColumnLines = true;
                        this.VisibleFooterMultiTextLines = true;
                        this.VisibleMultiColumnLines = false;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;
                        this.VisibleTableHeader = false;
                        this.VisibleTableFooters = false;
                    }
                    else if (selectedFormat.vname.ToUpper() == "HEADERS COLUMN")
                    {
                        this.VisibleTableHeader = true;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleMultiColumnLines = false;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;
                        this.VisibleTableFooters = false;

                    }
                    else if (selectedFormat.vname.ToUpper() == "GRID FOOTERS")
                    {
                        this.VisibleTableFooters = true;
                        this.VisibleTableHeader = false;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleMultiColumnLines = false;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;

                    }
                    else if (selectedFormat.vname.ToUpper() == "TABLE")
                    {
                        this.VisibleTableFooters = true;
                        this.VisibleTableHeader = true;
                        this.VisibleFooterMultiColumnLines = false;
                        this.VisibleFooterMultiTextLines = false;
                        this.VisibleMultiColumnLines = false;
                        this.VisibleMultiTextLines = false;
                        this.VisibleTitle = false;
                    }
                    // Runs for every selected node. An exception anywhere above is swallowed, so a
                    // failed load leaves the panels as they were. The loaded format is shown, so
                    // it may be edited.
                    SetAction(ButtonAction.View);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Fetches the raw stored format and renders it for one voucher. The format name is passed
        /// both as the format and in the following argument, and the last argument is an empty
        /// string. generatePrintText also runs here inside the try, so a rendering failure goes
        /// through the same catch; its text is not kept. On any failure the innermost exception's
        /// message is shown and the caller gets null.
        /// </summary>
        public static TextPrinting printDynamicBill(VoucherTypeEnum VTE, string VCHRNO, string DIV, string FISCALID, string FormatName)
        {
            try
            {
                TextPrinting TP = new TextPrinting();
                TP = new PrintFormatWithoutReplacement().getRawPrintFormat(GlobalClass.TConnectionString, VTE, VCHRNO, DIV, FISCALID, FormatName, FormatName, "");
                TP.generatePrintText();
                return TP;
            }
            catch (Exception ex)
            {
                // Walks to the innermost exception so the message shown is the root cause rather
                // than a wrapper.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                MessageBox.Show(ex.Message, "Bill Print");
                return null;
            }
        }

        /// <summary>
        /// Maps a voucher type to fixed format names, each with the same title and vname. Billing
        /// gets one, SalesVatBill gets two and SalesReturn gets one; any other type gets an empty
        /// list.
        /// </summary>
        private static List<PrintFormatWithoutReplacement1> selectPrint(VoucherTypeEnum VTE)
        {
            List<PrintFormatWithoutReplacement1> format = new List<PrintFormatWithoutReplacement1>();
            switch (VTE)
            {
                case VoucherTypeEnum.Billing:
                    PrintFormatWithoutReplacement1 f1 = new PrintFormatWithoutReplacement1();
                    f1.title = "ABBREVIATED TAX INVOICE";
                    f1.vname = "ABBREVIATED TAX INVOICE";
                    format.Add(f1);
                    break;
                case VoucherTypeEnum.SalesVatBill:
                    format.Add(new PrintFormatWithoutReplacement1 { title = "TAX INVOICE", vname = "TAX INVOICE" });
                    format.Add(new PrintFormatWithoutReplacement1 { title = "INVOICE", vname = "INVOICE" });
                    break;
                case VoucherTypeEnum.SalesReturn:
                    format.Add(new PrintFormatWithoutReplacement1 { title = "CREDIT NOTE", vname = "CREDIT NOTE" });
                    break;
            }
            return format;
        }

        public override void DeleteMethod(object obj)
        {
            base.DeleteMethod(obj);
        }

        /// <summary>
        /// Prepares for entering a new format name. It shows the name entry, enables the entry
        /// panel and hides every section panel, then lets the base class run its own new-record
        /// steps.
        /// </summary>
        public override void NewMethod(object obj)
        {
            VisibleTitleSubmitPart = true;
            EntryPanelEnabled = true;
            VisibleMultiColumnLines = false;
            VisibleMultiTextLines = false;
            VisibleTitle = false;
            VisibleFooterMultiColumnLines = false;
            VisibleFooterMultiTextLines = false;
            VisibleTableHeader = false;
            VisibleTableFooters = false;
            base.NewMethod(obj);
        }

        /// <summary>
        /// EntryPanelEnabled is set after the base call, so it is true when this method returns,
        /// whatever the base method set.
        /// </summary>
        public override void EditMethod(object obj)
        {
            base.EditMethod(obj);
            EntryPanelEnabled = true;
        }

        /// <summary>
        /// base.SaveMethod runs first, then the three loaded parts are stored as JSON text under
        /// SelectedFormatName with FormatPaperWidth. That name is set only by selecting a tree
        /// node, so a node must have been selected before saving. On success the saved format is
        /// rendered against an existing voucher and shown in the preview while every section panel
        /// is hidden; a failed render shows a message instead. Any exception, including one from
        /// the base save, is shown as its message.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                base.SaveMethod(obj);
                string header = JsonConvert.SerializeObject(this.FormatHeader);
                string footer = JsonConvert.SerializeObject(this.FormatFooter);
                string table = JsonConvert.SerializeObject(this.FormatTable);
                FunctionResponse fr = PFDataAccessObject.SaveFormat(header, table, footer, SelectedFormatName, FormatPaperWidth);
                if (fr.status == "ok")
                {
                    MessageBox.Show("Format saved Succefully");
                    this.ExecuteUndo(null);
                    TTrnMain Tm = new TTrnMain();
                    string VCHRNO = PFDataAccessObject.GetAnyOneVoucherNumber();
                    // The preview uses the Billing voucher type, whereas GetPrintFormat takes the
                    // type from a new TTrnMain.
                    var TP = printDynamicBill(VoucherTypeEnum.Billing, VCHRNO, GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID, SelectedFormatName);
                    VisibleRichTextBox = true;
                    VisibleTableFooters = false;
                    VisibleTableHeader = false;
                    VisibleFooterMultiColumnLines = false;
                    VisibleFooterMultiTextLines = false;
                    VisibleMultiColumnLines = false;
                    VisibleMultiTextLines = false;
                    VisibleTitle = false;
                    if (TP != null)
                    {
                        RichTextBoxContent = TP.generatePrintText();
                    }
                    else
                    {
                        MessageBox.Show("TextPrinting object is null");
                    }
                }
                else
                {
                    MessageBox.Show("Error saving format");
                }
            }
            catch (Exception se)
            {
                MessageBox.Show(se.Message);
            }
        }
        #region formats
        private string _FormatTitleName;
        private string _RichTextBoxContent;
        /// <summary>
        /// A plain field, so changing it raises no PropertyChanged. ATree_PropertyChanged writes it
        /// and SaveMethod reads it.
        /// </summary>
        public string SelectedFormatName;

        #endregion
        #region HeaderPparts

        /// <summary>
        /// Staging objects bound to the entry fields. Each add command stores the current one and
        /// replaces it with a new instance.
        /// </summary>
        private SingleText _TitleToAdd;

        private SingleText _TableHeaderTitleToAdd;

        private MultiText _MultiTextToAdd;
        private MultiText _FooterMultiTextToAdd;
        private TextRow _MultiColumnToAdd;
        private TextRow _TableMultiColumnToAdd;
        private TextRow _FooterMultiColumnToAdd;
        private TextRow _TableFooterMultiColumnToAdd;
        private SingleText _MultiColumnDataGridData;
        private SingleText _FooterMultiColumnDataGridData;
        /// <summary>
        /// Cells gathered for the next multi-column row of the header, the footer and the table
        /// footer. Each list is replaced, not cleared, after its row is built.
        /// </summary>
        private ObservableCollection<SingleText> _MultiColumnData;
        private ObservableCollection<SingleText> _FooterMultiColumnData;
        private ObservableCollection<SingleText> _TableFooterMultiColumnData;
        private DataGrid _TitleGrid;
        private SingleText _TableFooterData;

        /// <summary>
        /// The format being edited. GetPrintFormat replaces these wholesale, the commands change
        /// their collections in place, and SaveMethod serializes them.
        /// </summary>
        private Header _FormatHeader;
        private Footer _FormatFooter;
        private TableText _FormatTable;
        /// <summary>
        /// Paper width of the loaded format. ExecuteSubmitTitleCommand also gives it to a new
        /// format, so a new name takes whatever width is set at that moment.
        /// </summary>
        private int _FormatPaperWidth;



        public Header FormatHeader
        {
            get { return _FormatHeader; }
            set
            {
                _FormatHeader = value;
                this.OnPropertyChanged("FormatHeader");
            }
        }

        public Footer FormatFooter
        {
            get { return _FormatFooter; }
            set
            {
                _FormatFooter = value;
                this.OnPropertyChanged("FormatFooter");
            }
        }

        public TableText FormatTable
        {
            get { return _FormatTable; }
            set
            {
                _FormatTable = value;
                this.OnPropertyChanged("FormatTable");
            }
        }

        public int FormatPaperWidth
        {
            get { return _FormatPaperWidth; }
            set
            {
                _FormatPaperWidth = value;
                this.OnPropertyChanged("FormatPaperWidth");
            }
        }
        public SingleText TitleToAdd
        {
            get { return _TitleToAdd; }
            set
            {
                _TitleToAdd = value;
                this.OnPropertyChanged("TitleToAdd");
            }
        }

        public SingleText TableHeaderTitleToAdd
        {
            get { return _TableHeaderTitleToAdd; }
            set
            {
                _TableHeaderTitleToAdd = value;
                this.OnPropertyChanged("TableHeaderTitleToAdd");
            }
        }
        public MultiText MultiTextToAdd
        {
            get { return _MultiTextToAdd; }
            set
            {
                _MultiTextToAdd = value;
                this.OnPropertyChanged("MultiTextToAdd");
            }
        }
        public MultiText FooterMultiTextToAdd
        {
            get { return _FooterMultiTextToAdd; }
            set
            {
                _FooterMultiTextToAdd = value;
                this.OnPropertyChanged("FooterMultiTextToAdd");
            }
        }
        public TextRow MultiColumnToAdd
        {
            get { return _MultiColumnToAdd; }
            set
            {
                _MultiColumnToAdd = value;
                this.OnPropertyChanged("MultiColumnToAdd");
            }
        }
        public TextRow TableMultiColumnToAdd
        {
            get { return _TableMultiColumnToAdd; }
            set
            {
                _TableMultiColumnToAdd = value;
                this.OnPropertyChanged("TableMultiColumnToAdd");
            }
        }
        public TextRow FooterMultiColumnToAdd
        {
            get { return _FooterMultiColumnToAdd; }
            set
            {
                _FooterMultiColumnToAdd = value;
                this.OnPropertyChanged("FooterMultiColumnToAdd");
            }
        }
        public TextRow TableFooterMultiColumnToAdd
        {
            get { return _TableFooterMultiColumnToAdd; }
            set
            {
                _TableFooterMultiColumnToAdd = value;
                this.OnPropertyChanged("TableFooterMultiColumnToAdd");
            }
        }
        public SingleText MultiColumnDataGridData
        {
            get { return _MultiColumnDataGridData; }
            set
            {
                _MultiColumnDataGridData = value;
                this.OnPropertyChanged("MultiColumnDataGridData");
            }
        }
        public SingleText FooterMultiColumnDataGridData
        {
            get { return _FooterMultiColumnDataGridData; }
            set
            {
                _FooterMultiColumnDataGridData = value;
                this.OnPropertyChanged("FooterMultiColumnDataGridData");
            }
        }
        public ObservableCollection<SingleText> MultiColumnData
        {
            get { return _MultiColumnData; }
            set
            {
                _MultiColumnData = value;
                this.OnPropertyChanged("MultiColumnData");
            }
        }

        public ObservableCollection<SingleText> FooterMultiColumnData
        {
            get { return _FooterMultiColumnData; }
            set
            {
                _FooterMultiColumnData = value;
                this.OnPropertyChanged("FooterMultiColumnData");
            }
        }

        public ObservableCollection<SingleText> TableFooterMultiColumnData
        {
            get { return _TableFooterMultiColumnData; }
            set
            {
                _TableFooterMultiColumnData = value;
                this.OnPropertyChanged("TableFooterMultiColumnData");
            }
        }

        public DataGrid TitleGrid
        {
            get { return _TitleGrid; }
            set
            {
                _TitleGrid = value;
                this.OnPropertyChanged("TitleGrid");
            }
        }

        public SingleText TableFooterData
        {
            get { return _TableFooterData; }
            set
            {
                _TableFooterData = value;
                this.OnPropertyChanged("TableFooterData");
            }
        }

        /// <summary>
        /// Name typed for a new format; it is upper-cased when submitted and cleared after a
        /// successful submit.
        /// </summary>
        public string FormatTitleName
        {
            get { return _FormatTitleName; }
            set
            {
                _FormatTitleName = value;
                this.OnPropertyChanged("FormatTitleName");
            }
        }

        /// <summary>
        /// Rendered text of the last saved format, filled by SaveMethod.
        /// </summary>
        public string RichTextBoxContent
        {
            get { return _RichTextBoxContent; }
            set
            {
                _RichTextBoxContent = value;
                this.OnPropertyChanged("RichTextBoxContent");
            }
        }
        #endregion
    }
}
