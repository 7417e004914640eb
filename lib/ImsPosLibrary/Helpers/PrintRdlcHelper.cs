using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// Prints a saved voucher as a bill: the voucher is read from the database, laid out as a
    /// FlowDocument (company, title, copy caption, voucher head, lines, totals, net amount in
    /// words) and sent to a printer or shown in a preview window.
    /// </summary>
    public static class PrintRdlcHelper
    {
        /// <summary>
        /// Prints one copy of a voucher. <paramref name="printerName"/> empty prints to the default
        /// printer; <paramref name="caption"/> is the copy caption ("original", a reprint caption or
        /// empty); <paramref name="preview"/> shows the bill in a window to print from instead of
        /// printing it at once; <paramref name="mode"/> "AccountBase" lists the account lines of an
        /// account-based voucher instead of item lines. A recipe (VoucherTypeEnum.Receipe) is
        /// given by the MCODE of the item it makes.
        /// </summary>
        public static void PrintRdlTIBill(string vchrno, string division, string phiscalId, string printerName, string caption,
            VoucherTypeEnum voucherType, bool preview, string title = "Invoice", string mode = "")
        {
            var bill = Load(voucherType, vchrno, division, phiscalId);
            if (bill == null) return;
            Output(Layout(bill, title, caption, mode == "AccountBase", null), title + " " + vchrno, printerName, preview);
        }

        /// <summary>The voucher (a recipe by its item's MCODE), or null after telling the user it was not found.</summary>
        internal static TrnMainBaseModel Load(VoucherTypeEnum voucherType, string vchrno, string division, string phiscalId)
        {
            var bill = voucherType == VoucherTypeEnum.Receipe ? LoadReceipe(vchrno)
                : new TrnmainSaveAndLoad().LoadVoucher(voucherType, vchrno, division, phiscalId);
            if (bill == null)
                MessageBox.Show("Voucher " + vchrno + " was not found.", "Bill Print", MessageBoxButton.OK, MessageBoxImage.Warning);
            return bill;
        }

        /// <summary>A recipe as a bill: the item it makes as party, its raw items at their cost rate as lines.</summary>
        private static TrnMainBaseModel LoadReceipe(string mcode)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var head = conn.QueryFirstOrDefault<ReceipeSetting>("SELECT RM.ENO, RM.MCODE, RM.FACTOR, MI.MENUCODE, MI.DESCA FROM RECEIPEMAIN RM " +
                    "LEFT JOIN MENUITEM MI ON MI.MCODE = RM.MCODE WHERE RM.MCODE = @mcode", new { mcode });
                if (head == null) return null;
                var lines = conn.Query<TrnProd>("SELECT RP.SNO, RP.RMCODE MCODE, MI.MENUCODE, MI.DESCA ITEMDESC, MI.BASEUNIT UNIT, RP.QTY Quantity, " +
                    "CASE WHEN ISNULL(MI.CRATE, 0) = 0 THEN MI.PRATE_A ELSE MI.CRATE END RATE FROM RECEIPEPROD RP LEFT JOIN MENUITEM MI ON MI.MCODE = RP.RMCODE " +
                    "WHERE RP.ENO = @ENO ORDER BY RP.SNO", new { head.ENO }).ToList();
                foreach (TrnProd line in lines)
                    line.AMOUNT = line.Quantity * line.RATE;
                return new TrnMainBaseModel(VoucherTypeEnum.Receipe)
                {
                    VCHRNO = head.MENUCODE ?? mcode, BILLTO = head.DESCA, TRNDATE = DateTime.Today, REMARKS = "Yield: " + head.FACTOR,
                    ProdList = new ObservableCollection<TrnProd>(lines), NETAMNT = lines.Sum(x => x.AMOUNT)
                };
            }
        }

        /// <summary>
        /// Lays a bill out: the company, the print format's header (when one is given), the title
        /// and copy caption, the voucher's number, date and party, its item lines (or account lines),
        /// the totals that are not zero, the net amount in words, the remarks and the format's footer.
        /// </summary>
        internal static FlowDocument Layout(TrnMainBaseModel bill, string title, string caption, bool accountLines, TextPrinting format)
        {
            var company = GlobalClass.company ?? GlobalSetting.GetCompany(GlobalClass.DataConnectionString);
            var doc = new FlowDocument { FontFamily = new FontFamily("Segoe UI"), FontSize = 12, PagePadding = new Thickness(40), ColumnWidth = 2000 };
            Text(doc, company?.NAME, 18, FontWeights.Bold, TextAlignment.Center);
            Text(doc, company?.ADDRESS, 12, FontWeights.Normal, TextAlignment.Center);
            if (!string.IsNullOrEmpty(company?.VAT))
                Text(doc, "VAT No: " + company.VAT, 12, FontWeights.Normal, TextAlignment.Center);
            Part(doc, format?.header);
            foreach (SingleText t in format?.header?.titles ?? new ObservableCollection<SingleText>())
                Text(doc, t.text, 14, FontWeights.Bold, TextAlignment.Center);
            Text(doc, title, 15, FontWeights.Bold, TextAlignment.Center);
            Text(doc, string.Equals(caption, "original", StringComparison.OrdinalIgnoreCase) ? "Original" : caption, 11, FontWeights.Normal, TextAlignment.Center);

            doc.Blocks.Add(Grid(null, new[]
            {
                new[] { "Voucher No: " + bill.VCHRNO, "Date: " + bill.TRNDATE.ToString("dd/MM/yyyy") + (string.IsNullOrEmpty(bill.BSDATE) ? "" : " (" + bill.BSDATE + ")") },
                new[] { (bill.VoucherType == VoucherTypeEnum.Receipe ? "Item: " : "Party: ") + Party(bill), bill.BILLTOADD }
            }, 2));
            if (accountLines)
                doc.Blocks.Add(Grid(new[] { "S.N.", "Account", "Narration", "Debit", "Credit" },
                    bill.TrntranList.Select((t, i) => new[] { (i + 1).ToString(), t.ACNAME, t.NARATION, Amount(t.DRAMNT), Amount(t.CRAMNT) }), 3));
            else
                doc.Blocks.Add(Grid(new[] { "S.N.", "Particulars", "Unit", "Quantity", "Rate", "Amount" },
                    bill.ProdList.Select((p, i) => new[] { (i + 1).ToString(), p.ITEMDESC, p.UNIT, p.Quantity.ToString("0.###"), Amount(p.RATE), Amount(p.AMOUNT) }), 3));

            var totals = new[] { ("Gross Amount", bill.TOTAMNT), ("Discount", bill.DCAMNT), ("Taxable", bill.TAXABLE), ("Non-Taxable", bill.NONTAXABLE),
                ("VAT", bill.VATAMNT), ("Round Off", bill.ROUNDOFF) };
            doc.Blocks.Add(Grid(null, totals.Where(x => x.Item2 != 0).Select(x => new[] { "", x.Item1, Amount(x.Item2) })
                .Concat(new[] { new[] { "", "Net Amount", Amount(bill.NETAMNT) } }), 2));
            Text(doc, "In words: " + GlobalClass.GetNumToWords(bill.NETAMNT), 12, FontWeights.Normal, TextAlignment.Left);
            if (!string.IsNullOrEmpty(bill.REMARKS))
                Text(doc, "Remarks: " + bill.REMARKS, 12, FontWeights.Normal, TextAlignment.Left);
            Part(doc, format?.footer);
            return doc;
        }

        /// <summary>The bill's party: its BILLTO name, else the name of its account.</summary>
        private static string Party(TrnMainBaseModel bill)
        {
            if (!string.IsNullOrEmpty(bill.BILLTO) || string.IsNullOrEmpty(bill.TRNAC)) return bill.BILLTO;
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.ExecuteScalar<string>("SELECT ACNAME FROM RMD_ACLIST WHERE ACID = @TRNAC", new { bill.TRNAC });
        }

        private static string Amount(decimal value)
        {
            return value.ToString("#,##0.00");
        }

        /// <summary>The text lines and column lines of a print format's header or footer.</summary>
        private static void Part(FlowDocument doc, Footer part)
        {
            if (part == null) return;
            foreach (MultiText t in part.multiTextLines)
                Text(doc, t.text, 12, FontWeights.Normal, TextAlignment.Left);
            foreach (TextRow r in part.multiColumnLines.Where(x => x.cols.Count > 0))
                doc.Blocks.Add(Grid(null, new[] { r.cols.Select(c => c.text).ToArray() }, r.cols.Count - 1));
        }

        private static void Text(FlowDocument doc, string text, double size, FontWeight weight, TextAlignment alignment)
        {
            if (!string.IsNullOrEmpty(text))
                doc.Blocks.Add(new Paragraph(new Run(text)) { FontSize = size, FontWeight = weight, TextAlignment = alignment, Margin = new Thickness(0, 2, 0, 2) });
        }

        /// <summary>A table of equal columns; with headings, they are bold and underlined. Columns from firstRight on are right-aligned.</summary>
        private static Table Grid(string[] headings, IEnumerable<string[]> rows, int firstRight)
        {
            var all = (headings == null ? rows : new[] { headings }.Concat(rows)).ToList();
            var table = new Table { CellSpacing = 0, Margin = new Thickness(0, 6, 0, 6) };
            for (int i = 0; i < (all.Count == 0 ? 0 : all.Max(r => r.Length)); i++)
                table.Columns.Add(new TableColumn { Width = new GridLength(headings != null && i == 1 ? 3 : 1, GridUnitType.Star) });
            var group = new TableRowGroup();
            foreach (string[] cells in all)
            {
                var row = new TableRow { FontWeight = headings != null && cells == all[0] ? FontWeights.Bold : FontWeights.Normal };
                for (int i = 0; i < cells.Length; i++)
                    row.Cells.Add(new TableCell(new Paragraph(new Run(cells[i] ?? "")) { TextAlignment = i >= firstRight ? TextAlignment.Right : TextAlignment.Left })
                    {
                        Padding = new Thickness(3, 1, 3, 1),
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0, 0, 0, headings != null && cells == all[0] ? 1 : 0)
                    });
                group.Rows.Add(row);
            }
            table.RowGroups.Add(group);
            return table;
        }

        /// <summary>
        /// With preview, shows the bill in a window with a Print button; else prints it at once to
        /// the named printer, or to the default printer when no name is given.
        /// </summary>
        internal static void Output(FlowDocument doc, string jobName, string printerName, bool preview)
        {
            if (preview)
            {
                var reader = new FlowDocumentReader { Document = doc, ViewingMode = FlowDocumentReaderViewingMode.Scroll };
                var print = new Button { Content = "Print", Padding = new Thickness(12, 3, 12, 3), Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
                print.Click += (s, e) => reader.Print();
                var panel = new DockPanel();
                DockPanel.SetDock(print, Dock.Top);
                panel.Children.Add(print);
                panel.Children.Add(reader);
                new Window { Title = jobName, Content = panel, Width = 820, Height = 900, WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog();
                return;
            }
            var dialog = new PrintDialog();
            if (!string.IsNullOrEmpty(printerName))
                dialog.PrintQueue = new LocalPrintServer().GetPrintQueue(printerName);
            doc.PageWidth = dialog.PrintableAreaWidth;
            doc.PageHeight = dialog.PrintableAreaHeight;
            doc.ColumnWidth = dialog.PrintableAreaWidth;
            dialog.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, jobName);
        }
    }
}
