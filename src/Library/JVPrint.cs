/*
 * Prints a journal voucher with System.Drawing printing, using a WPF print dialog to pick the
 * printer and paper. Print first estimates how many rows each entry needs and then starts the job.
 * PD_PrintPage runs once per page: it picks a row budget, decides whether more pages follow, and
 * hands off to PrintTicket. PrintTicket draws the frame, the header and the entries that fit, and
 * on the last page only, the totals, narration and signature lines. The fields SNO, LinesPrinted
 * and TotalLines carry progress from one page to the next. A small WPF validation rule that
 * rejects empty text sits alongside.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Controls;
using ImsPosLibraryCore.Models;

namespace POS.Library
{
    /// <summary>
    /// Set the company, caption and transaction properties before calling Print, because every page
    /// reads them while it is drawn. All drawing coordinates are fixed offsets from 0 or from
    /// PrintWidth and PrintHeight, so only items placed relative to the right and bottom edges move
    /// with the paper size.
    /// </summary>
    class JVPrint
    {
        PrintDocument PD;
        /// <summary>
        /// True when the dialog returned anything but true; Print then returns without printing.
        /// </summary>
        bool Cancelled;
        public int PrintWidth;
        public int PrintHeight;
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public TTrnMain TranMain { get; set; }
        public System.Collections.Generic.IList<TrnTran> TranDetails { get; set; }
        public string CompanyPan { get; set; }
        public string InvoiceTitle { get; set; }
        public string InWords { get; set; }
        public string DuplicateCaption { get; set; }
        public string VoucherNoCaption { get; set; }
        string Font = "Segoe UI";
        /// <summary>
        /// The starting value of 40 is replaced at the top of every PD_PrintPage call, before
        /// PrintTicket reads it.
        /// </summary>
        int MaxLinesPerPage = 40;
        public JVPrint()
        {
            PD = new PrintDocument();
            PrintDialog Dlg = new PrintDialog();
            // ShowDialog returns a nullable bool, so both false and null count as a cancel.
            Cancelled = Dlg.ShowDialog() != true;
            PD.PrinterSettings.PrinterName = Dlg.PrintQueue.FullName;
            getPageSettings(PD.DefaultPageSettings, Dlg.PrintTicket);
            // In landscape the paper's height becomes the drawn width, so PrintWidth and
            // PrintHeight always describe the page as it is drawn.
            if (PD.DefaultPageSettings.Landscape)
            {
                PrintWidth = PD.DefaultPageSettings.PaperSize.Height;
                PrintHeight = PD.DefaultPageSettings.PaperSize.Width;
            }
            else
            {
                PrintWidth = PD.DefaultPageSettings.PaperSize.Width;
                PrintHeight = PD.DefaultPageSettings.PaperSize.Height;
            }
            // Each page the printing engine requests runs PD_PrintPage, which continues until it
            // sets HasMorePages to false.
            PD.PrintPage += PD_PrintPage;
        }
        /// <summary>
        /// Copies the dialog's chosen media size and orientation into the PrintDocument's default
        /// page settings, which the constructor then reads to size the layout.
        /// </summary>
        void getPageSettings(PageSettings ps, System.Printing.PrintTicket pt)
        {
            // PageMediaSizeName is nullable. When it is null, the size is kept under the name
            // "Custom" with the ticket's width and height.
            if (pt.PageMediaSize.PageMediaSizeName != null)
            {
                switch (pt.PageMediaSize.PageMediaSizeName.GetValueOrDefault())
                {
                    // For A4 and A5, the raw kind is set as well as the dimensions; any other
                    // named size is labelled with its enum name.
                    case System.Printing.PageMediaSizeName.ISOA4:
                        ps.PaperSize = new PaperSize() { RawKind = 9, Width = Convert.ToInt32(pt.PageMediaSize.Width.Value), Height = Convert.ToInt32(pt.PageMediaSize.Height.Value) };
                        break;
                    case System.Printing.PageMediaSizeName.ISOA5:
                        ps.PaperSize = new PaperSize() { RawKind = 11, Width = Convert.ToInt32(pt.PageMediaSize.Width.Value), Height = Convert.ToInt32(pt.PageMediaSize.Height.Value) };
                        break;
                    default:
                        ps.PaperSize = new PaperSize(pt.PageMediaSize.PageMediaSizeName.Value.ToString(), Convert.ToInt32(pt.PageMediaSize.Width.Value), Convert.ToInt32(pt.PageMediaSize.Height.Value));
                        break;
                }
            }
            else
                ps.PaperSize = new PaperSize("Custom", Convert.ToInt32(pt.PageMediaSize.Width.Value), Convert.ToInt32(pt.PageMediaSize.Height.Value));
            ps.Landscape = pt.PageOrientation.Value == System.Printing.PageOrientation.Landscape;
            // Margins are fixed at 10 on every side. PrintTicket still places everything by
            // absolute coordinates, starting at 30 from the top-left.
            ps.Margins = new Margins(10, 10, 10, 10);
        }


        /// <summary>
        /// Reuses each entry's MultiJournalSno as a row estimate for paging and overwrites whatever
        /// it held before. For example, a 50-character narration gives 2, and a 150-character one
        /// gives 3. The entries themselves are changed, so the caller's list sees the new values.
        /// </summary>
        private void PrepareTranListForPrint()
        {
            foreach (var Tran in TranDetails)
            {
                if (string.IsNullOrEmpty(Tran.NARATION))
                    Tran.MultiJournalSno = 1;
                else if (Tran.NARATION.Length < 120)
                    Tran.MultiJournalSno = 2;
                else
                    Tran.MultiJournalSno = 3;
            }
            // TotalLines is the sum of the rows each entry is expected to need, and it is what
            // PD_PrintPage compares against. If an entry has no narration it counts as 1 row, if
            // the narration is under 120 characters it counts as 2, otherwise 3. Each cheque line
            // adds one more row, as it does in LinesPrinted.
            TotalLines = Convert.ToInt32(TranDetails.Sum(x => x.MultiJournalSno)) + TranDetails.Count(x => !string.IsNullOrEmpty(x.ChequeNo));
            MaxLinesPerPage = (int)Math.Floor((PrintHeight - 300) / 18.5);
        }

        /// <summary>
        /// Index of the next entry to draw. It persists across pages so that each page resumes
        /// where the last one stopped.
        /// </summary>
        int SNO;
        /// <summary>
        /// Running count of rows drawn: one for the account line, one for a cheque line, and one or
        /// two for a narration, matching how TotalLines is counted.
        /// </summary>
        int LinesPrinted;
        int TotalLines;
        /// <summary>
        /// Called once per page. It must set HasMorePages before drawing, because PrintTicket needs
        /// to know whether this is the last page to choose the frame and the row cutoff.
        /// </summary>
        void PD_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The first page loses more height to the company header. For example, with
            // PrintHeight 1169 the first-page budget is floor(889 / 18.5) = 48 rows and a later
            // page gets floor(1069 / 18.5) = 57.
            if (LinesPrinted == 0)
                MaxLinesPerPage = (int)Math.Floor((PrintHeight - 280) / 18.5);
            else
                MaxLinesPerPage = (int)Math.Floor((PrintHeight - 100) / 18.5);

            // A page is the last one only when the rows still to print fit in this page's budget
            // and above the footer. For example, with 100 rows printed out of 130 and a budget of
            // 40, this can be the last page.
            e.HasMorePages = TotalLines - LinesPrinted > MaxLinesPerPage || !RemainingFitAboveFooter(LinesPrinted == 0 ? 152 : 90);
            // LinesPrinted is still at its value from before this page, so LinesPrinted == 0 marks
            // the first page.
            PrintTicket(e.Graphics, !e.HasMorePages, LinesPrinted == 0);
        }
        /// <summary>
        /// Simulates laying out every remaining entry from SNO, using the same 18- and 38-unit
        /// advances as PrintTicket. It returns false as soon as an entry's estimated bottom would
        /// reach PrintHeight - 90, where the totals footer begins. LineHeight is the starting y
        /// position, passed as 152 on the first page and 90 on later ones. With no entries left it
        /// returns true.
        /// </summary>
        private bool RemainingFitAboveFooter(int LineHeight)
        {
            for (int k = SNO; k < TranDetails.Count; k++)
            {
                var Tran = TranDetails[k];
                // Same test that PrintTicket applies on a last page. For example, with PrintHeight
                // 1169 an entry of 3 rows starting at y 1030 reaches 1085.5, which is at or past
                // 1079, so everything would not fit.
                if (((decimal)LineHeight + Tran.MultiJournalSno * 18.5M) >= (decimal)(PrintHeight - 90))
                    return false;
                LineHeight += 18;
                if (!string.IsNullOrEmpty(Tran.ChequeNo))
                    LineHeight += 18;
                if (!string.IsNullOrEmpty(Tran.NARATION))
                    LineHeight += Tran.NARATION.Length < 120 ? 18 : 38;
            }
            return true;
        }
        /// <summary>
        /// Draws one page and advances SNO and LinesPrinted as entries are drawn. IsLastPage
        /// decides both the frame shape and whether the footer is drawn; IsFirstPage decides
        /// whether the full company header is drawn. LineHeight is the running y position, starting
        /// at 40.
        /// </summary>
        void PrintTicket(Graphics G, bool IsLastPage, bool IsFirstPage)
        {
            int LineHeight = 40;
            Pen pen = new Pen(Brushes.Black);
            StringFormat Sf1 = new StringFormat();
            Sf1.Alignment = StringAlignment.Center;
            Sf1.LineAlignment = StringAlignment.Center;
            // Four frame variants: the first page has a taller header band; the last page closes
            // the columns at PrintHeight - 160 and adds footer bands; middle pages run the columns
            // to PrintHeight - 30. The column x positions 70, PrintWidth - 190 and PrintWidth -
            // 110 match the S.N., Dr. and Cr. text boxes below.
            if (IsFirstPage & IsLastPage)
            {
                G.DrawRectangle(pen, new Rectangle(30, 30, PrintWidth - 60, PrintHeight - 120));
                G.DrawLine(pen, new Point(30, 100), new Point(PrintWidth - 30, 100));
                G.DrawLine(pen, new Point(30, 125), new Point(PrintWidth - 30, 125));
                G.DrawLine(pen, new Point(30, 150), new Point(PrintWidth - 30, 150));
                G.DrawLine(pen, new Point(30, PrintHeight - 180), new Point(PrintWidth - 30, PrintHeight - 180));
                G.DrawLine(pen, new Point(30, PrintHeight - 160), new Point(PrintWidth - 30, PrintHeight - 160));
                G.DrawLine(pen, new Point(30, PrintHeight - 110), new Point(PrintWidth - 30, PrintHeight - 110));
                G.DrawLine(pen, new Point(70, 125), new Point(70, PrintHeight - 160));
                G.DrawLine(pen, new Point(PrintWidth - 110, 125), new Point(PrintWidth - 110, PrintHeight - 160));
                G.DrawLine(pen, new Point(PrintWidth - 190, 125), new Point(PrintWidth - 190, PrintHeight - 160));
            }
            else if (IsFirstPage)
            {
                G.DrawRectangle(pen, new Rectangle(30, 30, PrintWidth - 60, PrintHeight - 60));
                G.DrawLine(pen, new Point(30, 100), new Point(PrintWidth - 30, 100));
                G.DrawLine(pen, new Point(30, 120), new Point(PrintWidth - 30, 120));
                G.DrawLine(pen, new Point(30, 150), new Point(PrintWidth - 30, 150));
                G.DrawLine(pen, new Point(70, 120), new Point(70, PrintHeight - 30));
                G.DrawLine(pen, new Point(PrintWidth - 110, 120), new Point(PrintWidth - 110, PrintHeight - 30));
                G.DrawLine(pen, new Point(PrintWidth - 190, 120), new Point(PrintWidth - 190, PrintHeight - 30));
            }
            else if (IsLastPage)
            {
                G.DrawRectangle(pen, new Rectangle(30, 30, PrintWidth - 60, PrintHeight - 110));
                G.DrawLine(pen, new Point(30, 60), new Point(PrintWidth - 30, 60));
                G.DrawLine(pen, new Point(30, 90), new Point(PrintWidth - 30, 90));
                G.DrawLine(pen, new Point(30, PrintHeight - 180), new Point(PrintWidth - 30, PrintHeight - 180));
                G.DrawLine(pen, new Point(30, PrintHeight - 160), new Point(PrintWidth - 30, PrintHeight - 160));
                G.DrawLine(pen, new Point(30, PrintHeight - 110), new Point(PrintWidth - 30, PrintHeight - 110));
                G.DrawLine(pen, new Point(70, 60), new Point(70, PrintHeight - 160));
                G.DrawLine(pen, new Point(PrintWidth - 110, 60), new Point(PrintWidth - 110, PrintHeight - 160));
                G.DrawLine(pen, new Point(PrintWidth - 190, 60), new Point(PrintWidth - 190, PrintHeight - 160));
            }
            else
            {
                G.DrawRectangle(pen, new Rectangle(30, 30, PrintWidth - 60, PrintHeight - 60));
                G.DrawLine(pen, new Point(30, 60), new Point(PrintWidth - 30, 60));
                G.DrawLine(pen, new Point(30, 90), new Point(PrintWidth - 30, 90));
                G.DrawLine(pen, new Point(70, 60), new Point(70, PrintHeight - 30));
                G.DrawLine(pen, new Point(PrintWidth - 110, 60), new Point(PrintWidth - 110, PrintHeight - 30));
                G.DrawLine(pen, new Point(PrintWidth - 190, 60), new Point(PrintWidth - 190, PrintHeight - 30));
            }

            // The full header adds 62 to LineHeight, and the voucher and date row adds 25 more, so
            // entries on the first page begin lower than on later pages.
            if (IsFirstPage)
            {
                G.DrawString(CompanyName, new Font(new FontFamily(Font), 14, FontStyle.Bold), Brushes.Black, new RectangleF(0, LineHeight, PrintWidth - 30, 17), Sf1);
                LineHeight = LineHeight + 22;
                G.DrawString(CompanyAddress, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(0, LineHeight, PrintWidth - 30, 17), Sf1);
                LineHeight = LineHeight + 20;
                G.DrawString(InvoiceTitle, new Font(new FontFamily(Font), 10, FontStyle.Bold), Brushes.Black, new RectangleF(0, LineHeight, PrintWidth - 30, 20), Sf1);
                G.DrawString("Payment Mode : Cash/Cheque", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(30, LineHeight, 300, 20));
                LineHeight = LineHeight + 20;
            }
            else
            {
                // Later pages repeat only the title with the voucher number in brackets, so loose
                // pages can still be matched.
                G.DrawString(InvoiceTitle + " [" + TranMain.VCHRNO + "]", new Font(new FontFamily(Font), 10, FontStyle.Bold), Brushes.Black, new RectangleF(0, LineHeight, PrintWidth - 30, 20), Sf1);
                LineHeight = LineHeight + 25;
            }
            if (IsFirstPage)
            {
                G.DrawString(VoucherNoCaption, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, LineHeight, 100, 20));
                G.DrawString(string.Format(": {0}", TranMain.VCHRNO), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, LineHeight, 200, 20));
                G.DrawString("Date", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 280, LineHeight, 50, 20));
                // Shows the AD date formatted as yyyy-MM-dd, followed by BSDATE exactly as stored.
                G.DrawString(": " + TranMain.TRNDATE.ToString("yyyy-MM-dd")+" AD | "+TranMain.BSDATE+" BS", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 240, LineHeight, 250, 20));
                LineHeight = LineHeight + 25;
            }


            G.DrawString("S.N. ", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(30, LineHeight, 40, 20), Sf1);
            G.DrawString("Particulars", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(70, LineHeight, PrintWidth - 260, 20), Sf1);
            G.DrawString("Dr.", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 190, LineHeight, 80, 20), Sf1);
            G.DrawString("Cr.", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 110, LineHeight, 80, 20), Sf1);
            LineHeight = LineHeight + 25;

            // From here on, Sf1 right-aligns the serial number and the amounts within their
            // columns.
            Sf1.Alignment = StringAlignment.Far;
            // The count limit is inclusive, allowing up to MaxLinesPerPage + 1 entries. In
            // practice the page usually ends earlier, at the height check below or when the
            // entries run out.
            for (int i = 0; i <= MaxLinesPerPage; i++)
            {
                if (SNO >= TranDetails.Count) break;
                var Tran = TranDetails[SNO++];
                // A last page must keep entries above the footer at PrintHeight - 90; other pages
                // may run down to PrintHeight - 30. The estimate uses 18.5 per row from
                // MultiJournalSno.
                if (((decimal)LineHeight + Tran.MultiJournalSno * 18.5M) >= (decimal)(PrintHeight - 90) && IsLastPage || ((decimal)LineHeight + Tran.MultiJournalSno * 18.5M) >= (decimal)(PrintHeight - 30) && !IsLastPage)
                {
                    // Steps SNO back so the entry that did not fit becomes the first one on the
                    // next page.
                    SNO = SNO - 1;
                    break;
                }
                // SNO has already been incremented, so the printed serial is 1-based.
                G.DrawString(SNO.ToString(), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(30, LineHeight, 35, 20), Sf1);
                // Credit lines are indented 20 units further than debit lines, so credit accounts
                // stand out in the Particulars column.
                G.DrawString(Tran.ACNAME, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF((Tran.CRAMNT > 0 ? 92 : 72), LineHeight, PrintWidth - 260, 20));
                // A zero or negative amount prints as blank, so each row shows only its own Dr or
                // Cr side.
                var DrAmount = Tran.DRAMNT > 0 ? Tran.DRAMNT.ToString("#,##,##0.00") : string.Empty;
                var CrAmount = Tran.CRAMNT > 0 ? Tran.CRAMNT.ToString("#,##,##0.00") : string.Empty;
                G.DrawString(DrAmount, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 188, LineHeight, 76, 20), Sf1);
                G.DrawString(CrAmount, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 108, LineHeight, 76, 20), Sf1);
                LineHeight += 18;
                LinesPrinted++;
                if (!string.IsNullOrEmpty(Tran.ChequeNo))
                {
                    // The cheque line uses a smaller font and takes one extra row, the same row
                    // that TotalLines counts for a non-empty ChequeNo.
                    G.DrawString("  Cheque No. : " + Tran.ChequeNo + "  Cheque Date : " + Tran.ChequeDate, new Font(new FontFamily(Font), 8), Brushes.Black, new RectangleF(77, LineHeight, PrintWidth - 260, 40));
                    LineHeight = LineHeight + 18;
                    LinesPrinted++;
                }
                if (!string.IsNullOrEmpty(Tran.NARATION))
                {
                    // The 120-character threshold matches PrepareTranListForPrint and
                    // RemainingFitAboveFooter. A longer narration is given 38 units of height,
                    // enough for two wrapped lines in the 40-high box, and counts as two rows.
                    if (Tran.NARATION.Length < 120)
                    {
                        G.DrawString(" - " + Tran.NARATION, new Font(new FontFamily(Font), 8), Brushes.Black, new RectangleF(77, LineHeight, PrintWidth - 260, 40));
                        LineHeight = LineHeight + 18;
                        LinesPrinted++;
                    }
                    else
                    {
                        G.DrawString(" - " + Tran.NARATION, new Font(new FontFamily(Font), 8), Brushes.Black, new RectangleF(77, LineHeight, PrintWidth - 260, 40));
                        LineHeight = LineHeight + 38;
                        LinesPrinted = LinesPrinted + 2;
                    }
                }
            }
            // The footer is drawn at fixed offsets from the bottom, inside the bands that the
            // last-page frame draws at PrintHeight - 180, -160 and -110.
            if (IsLastPage)
            {
                G.DrawString("Total : ", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 290, PrintHeight - 180, 95, 20), Sf1);
                // Totals are summed over all entries, not only those on this page, so they are
                // correct for the whole voucher.
                G.DrawString(TranDetails.Sum(x => x.DRAMNT).ToString("#,##,##0.00"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 192, PrintHeight - 180, 82, 20), Sf1);
                G.DrawString(TranDetails.Sum(x => x.CRAMNT).ToString("#,##,##0.00"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 112, PrintHeight - 180, 82, 20), Sf1);

                G.DrawString("Narration", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, PrintHeight - 160, 100, 20));
                G.DrawString(": " + TranMain.REMARKS, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(125, PrintHeight - 160, PrintWidth - 155, 50));
                G.DrawString("In Words", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, PrintHeight - 110, 100, 20));
                G.DrawString(": " + InWords, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(125, PrintHeight - 110, PrintWidth - 155, 20));

                // Three signature lines across the bottom. The transaction user's name is printed
                // just above the Prepared By line.
                G.DrawLine(pen, new Point(25, PrintHeight - 45), new Point(135, PrintHeight - 45));
                G.DrawString("Prepared By : ", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(45, PrintHeight - 40, 100, 20));
                G.DrawString(TranMain.TRNUSER, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(25, PrintHeight - 60, 120, 20));


                G.DrawLine(pen, new Point(PrintWidth / 2 - 55, PrintHeight - 45), new Point(PrintWidth / 2 + 55, PrintHeight - 45));
                G.DrawString("Received By", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth / 2 - 35, PrintHeight - 40, 110, 20));
                G.DrawLine(pen, new Point(PrintWidth - 140, PrintHeight - 45), new Point(PrintWidth - 30, PrintHeight - 45));
                G.DrawString("Approved By", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 120, PrintHeight - 40, 100, 20));
            }
        }
        /// <summary>
        /// Does nothing if the dialog was cancelled. Otherwise it prepares the row counts and
        /// starts the job; PD.Print raises PrintPage once for each page.
        /// </summary>
        public void Print()
        {
            if (Cancelled) return;
            // Must run before PD.Print because PD_PrintPage and PrintTicket read TotalLines and
            // each entry's MultiJournalSno.
            PrepareTranListForPrint();
            PD.Print();
        }
    }

    /// <summary>
    /// WPF binding rule that rejects empty input and reports ErrorMessage as the error content.
    /// </summary>
    public class validation : ValidationRule

    {

        private string _errorMessage = string.Empty;

        public string ErrorMessage

        {

            get { return _errorMessage; }

            set { _errorMessage = value; }

        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)

        {

            // The as cast yields null for any value that is not a string, so non-string values
            // also fail, along with null and "".
            if (string.IsNullOrEmpty(value as string))

                return new ValidationResult(false, ErrorMessage);

            else

                return new ValidationResult(true, null);

        }

    }

}
