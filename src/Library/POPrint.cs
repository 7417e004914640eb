/*
 * Renders a sales-style voucher (POPrint) and a goods received note (GrnPrint) onto paper through
 * System.Drawing printing, with one boxed layout per page: a header block, a ruled item table and
 * signature lines. Each class shows the WPF print dialog in its constructor, remembers whether it
 * was accepted, and sizes its frame from the chosen printer's paper size with RawKind 9. The
 * caller fills the public header properties, PSales and PSDetails, then calls Print, which fires
 * PrintPage once per page. SNO is the row cursor shared between page events, so rows continue on
 * the next page and column totals appear only on the last page.
 */
using ImsPosLibrary;
using ImsPosLibraryCore.Models;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Controls;

namespace POS.Library
{
    /// <summary>
    /// Prints a voucher with barcode, particulars, quantity, rate and amount columns; all header
    /// text comes from the caller-set properties and PSales.
    /// </summary>
    class POPrint
    {
        /// <summary>
        /// Created once in the constructor, where its PrintPage handler is attached; Print only
        /// replaces the page settings before printing.
        /// </summary>
        private PrintDocument PD;
        /// <summary>
        /// Stays 0 when the selected printer reports no paper size with RawKind 9, since only the
        /// constructor's lookup assigns it.
        /// </summary>
        public int PrintWidth;
        public int PrintHeight;
        /// <summary>
        /// Index of the next item in PSDetails to print; advanced in PrintTicket and kept across
        /// PrintPage calls, so it is zero only on a fresh instance.
        /// </summary>
        private int SNO = 0;
        private string Font = "Segoe UI";
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public TTrnMain PSales { get; set; }
        public IList<TrnProd> PSDetails { get; set; }
        public string CompanyPan { get; set; }
        public string InvoiceTitle { get; set; }
        public string InWords { get; set; }
        public string DuplicateCaption { get; set; }
        public string VoucherNoCaption { get; set; }
        /// <summary>
        /// False when the dialog was cancelled or closed; Print then does nothing.
        /// </summary>
        private bool DialogAccepted;
        public POPrint()
        {
            PD = new PrintDocument();
            // Constructing the object shows this modal dialog; the printer name is copied from its
            // queue even if the user cancels.
            var x = new PrintDialog();
            DialogAccepted = x.ShowDialog() == true;
            PD.PrinterSettings.PrinterName = x.PrintQueue.FullName;
            // Takes the first size with RawKind 9 and stops, so width and height both come from
            // that one entry.
            foreach (PaperSize sz in PD.PrinterSettings.PaperSizes)
            {
                if (sz.RawKind == 9)
                {
                    PrintWidth = sz.Width;
                    PrintHeight = sz.Height;
                    break;
                }
            }
            PD.PrintPage += PD_PrintPage;
        }
        /// <summary>
        /// Called by PrintDocument once per page, and HasMorePages is decided from the rows left
        /// before this page prints. With 50 items, the first call sees 50 &gt; 37 and asks for
        /// another page with IsLastPage false. The loop then prints 38 rows, leaving SNO at 38. The
        /// second call sees 12 left, so it ends the job and prints the totals.
        /// </summary>
        private void PD_PrintPage(object sender, PrintPageEventArgs e)
        {
            e.HasMorePages = (PSDetails.Count - SNO > 37);
            PrintTicket(e.Graphics, ((PSDetails.Count - SNO) <= 37));
        }
        /// <summary>
        /// Draws one full page: the fixed frame and rules, the header, the column captions, up to
        /// 38 item rows from SNO onward, the totals if IsLastPage, then the signature lines.
        /// Vertical positions are fixed offsets; only right-hand edges follow PrintWidth.
        /// </summary>
        private void PrintTicket(Graphics G, bool IsLastPage)
        {
            // CY is the running top for header text: 40, then 62 for the address, 82 for the title
            // and 122 for the duplicate caption. It is 152 for the voucher and date row, 172 for
            // the party and 192 for the address. It reaches 247 for the column captions, inside
            // the 240–270 band, and 272 for the first item row.
            int CY = 40;
            var Frame = new System.Drawing.Pen(System.Drawing.Brushes.Black);
            //Draw Boxes
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // The outer frame is inset 30 on the left, right and top, and its bottom edge sits at
            // PrintHeight - 60.
            G.DrawRectangle(Frame, new Rectangle(30, 30, PrintWidth - 60, PrintHeight - 90));
            //Draw Heading Section
            G.DrawLine(Frame, new Point(30, 150), new Point(PrintWidth - 30, 150));
            //Draw 2nd Heading Section
            G.DrawLine(Frame, new Point(30, 240), new Point(PrintWidth - 30, 240));
            // The band between 240 and 270 holds the column captions; the band between 970 and
            // 1000 holds the totals.
            G.DrawLine(Frame, new Point(30, 270), new Point(PrintWidth - 30, 270));
            //Draw Total Section
            G.DrawLine(Frame, new Point(30, 970), new Point(PrintWidth - 30, 970));
            G.DrawLine(Frame, new Point(30, 1000), new Point(PrintWidth - 30, 1000));

            // Column x-positions 30, 70, 180, 540, 620, 700 and the right frame edge must match
            // the caption and row rectangles below, so moving one line means moving those
            // rectangles too.
            G.DrawLine(Frame, new Point(70, 240), new Point(70, 1000));//Barcode Section Start
            G.DrawLine(Frame, new Point(180, 240), new Point(180, 1000));//Barcode Section End
            G.DrawLine(Frame, new Point(540, 240), new Point(540, 1000));//Particulars Section End
            G.DrawLine(Frame, new Point(620, 240), new Point(620, 1000));//Quantity Section End
            G.DrawLine(Frame, new Point(700, 240), new Point(700, 1000));//Rate Section End

            // Heading strings span the full page width and are centred by sf.
            G.DrawString(CompanyName, new Font(new FontFamily(Font), 14, FontStyle.Bold), Brushes.Black, new RectangleF(0, CY, PrintWidth, 17), sf);
            CY += 22;
            G.DrawString(CompanyAddress, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(0, CY, PrintWidth, 17), sf);
            CY += 20;
            G.DrawString(InvoiceTitle, new Font(new FontFamily(Font), 10, FontStyle.Bold), Brushes.Black, new RectangleF(0, CY, PrintWidth, 20), sf);
            CY += 40;
            G.DrawString(DuplicateCaption, new Font(new FontFamily(Font), 10), Brushes.Black, new RectangleF(0, CY, PrintWidth, 20), sf);
            CY += 30;
            // Left labels sit at x 35 and their values at x 125 with a leading colon; the date
            // pair is anchored 250 and 190 from the right edge.
            G.DrawString(VoucherNoCaption, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(string.Format(": {0}", PSales.VCHRNO), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, 200, 20));
            G.DrawString("Date", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 250, CY, 50, 20));
            G.DrawString(": " + PSales.TRNDATE.ToString("yyyy-MM-dd"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 190, CY, 100, 20));

            CY += 20;
            G.DrawString("Party Name", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(": " + PSales.BILLTO, new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, (PrintWidth - 125), 20));
            CY += 20;
            G.DrawString("Address", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(": " + PSales.BILLTOADD, new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, (PrintWidth - 125), 20));
            CY += 55;
            G.DrawString("S.N. ", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(30, CY, 40, 20), sf);
            G.DrawString("Barcode", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(70, CY, 110, 20), sf);
            G.DrawString("Particulars", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(180, CY, 360, 20), sf);
            G.DrawString("Quantity", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(540, CY, 80, 20), sf);
            G.DrawString("Rate", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(620, CY, 80, 20), sf);
            G.DrawString("Amount", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(700, CY, 100, 20), sf);
            CY += 25;
            // From here sf right-aligns the serial, quantity, rate and amount cells; barcode and
            // particulars are drawn without sf and stay left-aligned.
            sf.Alignment = StringAlignment.Far;

            // Stops early once SNO reaches the item count. Rows are 18 apart, so the 38th row on a
            // page starts at 272 + 37 × 18 = 938 and ends above the total rule at 970.
            for (int C = 0; C <= 37; C++)
            {
                if (PSDetails.Count <= SNO)
                    break;
                var PSD = PSDetails[SNO];
                // Incremented before drawing, so the printed serial is one-based and continues
                // across pages.
                SNO++;
                G.DrawString(SNO.ToString(), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(30, CY, 35, 20), sf);
                // Cell rectangles are inset 2 from the column lines so text does not touch the
                // rules.
                G.DrawString(PSD.BC, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(72, CY, 108, 20));
                G.DrawString(PSD.ITEMDESC, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(182, CY, 358, 20));
                G.DrawString(PSD.Quantity.ToString("#0.00"), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(540, CY, 78, 20), sf);
                G.DrawString(PSD.RATE.ToString("#0.00"), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(620, CY, 78, 20), sf);
                G.DrawString(PSD.AMOUNT.ToString("#,##,##0.00"), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(700, CY, 96, 20), sf);
                CY += 18;
            }

            // The totals sum every item in PSDetails, not only the rows on this page, and are
            // drawn at the fixed y of 975 inside the total band.
            if (IsLastPage)
            {
                G.DrawString("Total : ", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(400, 975, 95, 20), sf);
                G.DrawString(PSDetails.Sum(x => x.Quantity).ToString("#0.00"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(540, 975, 78, 20), sf);
                G.DrawString(PSDetails.Sum(x => x.AMOUNT).ToString("#,##,##0.00"), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(700, 975, 96, 20), sf);
            }
            // Signature lines and captions are drawn on every page, at fixed positions below the
            // frame's rules.
            G.DrawLine(Frame, new Point(45, 1075), new Point(205, 1075));
            G.DrawString("Prepared By : " + PSales.TRNUSER, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(50, 1080, 200, 20));

            G.DrawLine(Frame, new Point(PrintWidth - 225, 1075), new Point(PrintWidth - 65, 1075));
            G.DrawString("Received By", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 220, 1080, 150, 20));
        }
        /// <summary>
        /// PSales and PSDetails must be set first, because page rendering reads them. A cancelled
        /// dialog returns here without printing.
        /// </summary>
        public void Print()
        {
            if (!DialogAccepted)
                return;
            PageSettings PS = new PageSettings();
            // Page settings are rebuilt on each call: RawKind 9 paper, 10-unit margins and
            // portrait. The drawing code uses absolute coordinates and does not read these
            // margins.
            PaperSize ps = new PaperSize() { RawKind = 9 };
            PS.PaperSize = ps;
            PS.Margins = new Margins(10, 10, 10, 10);
            PS.Landscape = false;
            PD.DefaultPageSettings = PS;
            // Starts the job; PrintPage keeps being raised until a page reports HasMorePages
            // false.
            PD.Print();
        }
    }
    /// <summary>
    /// Uses the same page machinery as POPrint with a goods received note layout: a fixed title,
    /// the P.O. reference and chalan number in the header, and a second numeric column in place of
    /// rate and amount.
    /// </summary>
    class GrnPrint
    {
        private PrintDocument PD;
        public int PrintWidth;
        public int PrintHeight;
        private int SNO = 0;
        private string Font = "Segoe UI";
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public TTrnMain PSales { get; set; }
        public IList<TrnProd> PSDetails { get; set; }
        public string CompanyPan { get; set; }
        public string InWords { get; set; }
        private bool DialogAccepted;
        /// <summary>
        /// Uses the same dialog and paper-size lookup as POPrint, with the same results on cancel
        /// or when no RawKind 9 size exists.
        /// </summary>
        public GrnPrint()
        {
            PD = new PrintDocument();
            var x = new PrintDialog();
            DialogAccepted = x.ShowDialog() == true;
            PD.PrinterSettings.PrinterName = x.PrintQueue.FullName;
            foreach (PaperSize sz in PD.PrinterSettings.PaperSizes)
            {
                if (sz.RawKind == 9)
                {
                    PrintWidth = sz.Width;
                    PrintHeight = sz.Height;
                    break;
                }
            }

            PD.PrintPage += PD_PrintPage;
        }
        /// <summary>
        /// Follows the same paging rule as POPrint: more pages are requested while over 37 rows
        /// remain before this page prints.
        /// </summary>
        private void PD_PrintPage(object sender, PrintPageEventArgs e)
        {
            e.HasMorePages = (PSDetails.Count - SNO > 37);
            PrintTicket(e.Graphics, ((PSDetails.Count - SNO) <= 37));
        }
        /// <summary>
        /// Header rows run at CY 40, 62 and 82, then 122 for the GRN number and date, 142 for the
        /// P.O. reference and chalan, 162 for the party and 182 for the address. Captions sit at
        /// 217 in the 210–240 band, and item rows start at 242.
        /// </summary>
        private void PrintTicket(Graphics G, bool IsLastPage)
        {
            int CY = 40;
            var Frame = new System.Drawing.Pen(System.Drawing.Brushes.Black);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            G.DrawRectangle(Frame, new Rectangle(30, 30, PrintWidth - 60, PrintHeight - 90));
            // These rules at 120, 210 and 240 sit 30 higher than POPrint's heading rules, because
            // this layout has no duplicate caption row.
            G.DrawLine(Frame, new Point(30, 120), new Point(PrintWidth - 30, 120));
            G.DrawLine(Frame, new Point(30, 210), new Point(PrintWidth - 30, 210));
            G.DrawLine(Frame, new Point(30, 240), new Point(PrintWidth - 30, 240));
            G.DrawLine(Frame, new Point(30, 970), new Point(PrintWidth - 30, 970));
            G.DrawLine(Frame, new Point(30, 1000), new Point(PrintWidth - 30, 1000));

            // Columns at 70, 200, 600 and 680 match the caption and row rectangles; the last
            // column runs to the right frame edge.
            G.DrawLine(Frame, new Point(70, 210), new Point(70, 1000));//COL 1
            G.DrawLine(Frame, new Point(200, 210), new Point(200, 1000));//COL 2
            G.DrawLine(Frame, new Point(600, 210), new Point(600, 1000));//COL 3
            G.DrawLine(Frame, new Point(680, 210), new Point(680, 1000));//COL 4

            G.DrawString(CompanyName, new Font(new FontFamily(Font), 14, FontStyle.Bold), Brushes.Black, new RectangleF(0, CY, PrintWidth, 17), sf);
            CY += 22;
            G.DrawString(CompanyAddress, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(0, CY, PrintWidth, 17), sf);
            CY += 20;
            G.DrawString("Goods Received Note", new Font(new FontFamily(Font), 10, FontStyle.Bold), Brushes.Black, new RectangleF(0, CY, PrintWidth, 20), sf);
            CY += 40;

            G.DrawString("G.R.N. No.", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(string.Format(": {0}", PSales.VCHRNO), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, 200, 20));
            G.DrawString("Date", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 250, CY, 50, 20));
            G.DrawString(": " + PSales.TRNDATE.ToString("yyyy-MM-dd"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 190, CY, 100, 20));

            CY += 20;
            G.DrawString("P.O. Ref. No.", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(string.Format(": {0}", PSales.REFORDBILL), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, 400, 20));
            G.DrawString("Chalan No", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 250, CY, 50, 20));
            G.DrawString(": " + PSales.CHALANNO, new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(PrintWidth - 190, CY, 100, 20));

            CY += 20;
            G.DrawString("Party Name", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(": " + PSales.BILLTO, new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, (PrintWidth - 125), 20));
            CY += 20;
            G.DrawString("Address", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(35, CY, 100, 20));
            G.DrawString(": " + PSales.BILLTOADD, new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(125, CY, (PrintWidth - 125), 20));
            CY += 35;
            G.DrawString("S.N. ", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(30, CY, 40, 20), sf);
            G.DrawString("Barcode", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(70, CY, 130, 20), sf);
            G.DrawString("Particulars", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(200, CY, 400, 20), sf);
            G.DrawString("Quantity", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(600, CY, 80, 20), sf);
            // The "Diff. Quantity" column is filled from each item's LOYALTY value and totalled
            // the same way.
            G.DrawString("Diff. Quantity", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(680, CY, 90, 20), sf);
            CY += 25;
            sf.Alignment = StringAlignment.Far;

            for (int C = 0; C <= 37; C++)
            {
                if (PSDetails.Count <= SNO)
                    break;
                var PSD = PSDetails[SNO];
                SNO++;
                G.DrawString(SNO.ToString(), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(30, CY, 35, 20), sf);
                G.DrawString(PSD.BC, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(72, CY, 128, 20));
                G.DrawString(PSD.ITEMDESC, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(202, CY, 398, 20));
                G.DrawString(PSD.Quantity.ToString("#0.00"), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(600, CY, 78, 20), sf);
                G.DrawString(PSD.LOYALTY.ToString("#0.00"), new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(680, CY, 88, 20), sf);
                CY += 18;
            }

            // The totals cover all items in PSDetails and are drawn at y 975 only on the last
            // page.
            if (IsLastPage)
            {
                G.DrawString("Total : ", new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(500, 975, 95, 20), sf);
                G.DrawString(PSDetails.Sum(x => x.Quantity).ToString("#0.00"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(600, 975, 78, 20), sf);
                G.DrawString(PSDetails.Sum(x => x.LOYALTY).ToString("#0.00"), new Font(new FontFamily(Font), 9, FontStyle.Bold), Brushes.Black, new RectangleF(680, 975, 88, 20), sf);
            }
            G.DrawLine(Frame, new Point(45, 1075), new Point(205, 1075));
            G.DrawString("Prepared By : " + PSales.TRNUSER, new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(50, 1080, 200, 20));

            G.DrawLine(Frame, new Point(PrintWidth - 225, 1075), new Point(PrintWidth - 65, 1075));
            G.DrawString("Received By", new Font(new FontFamily(Font), 9), Brushes.Black, new RectangleF(PrintWidth - 220, 1080, 150, 20));
        }
        /// <summary>
        /// Behaves like POPrint.Print: it does nothing when the dialog was cancelled, and otherwise
        /// prints on a RawKind 9 portrait page with 10-unit margins.
        /// </summary>
        public void Print()
        {
            if (!DialogAccepted)
                return;
            PageSettings PS = new PageSettings();
            PaperSize ps = new PaperSize() { RawKind = 9 };
            PS.PaperSize = ps;
            PS.Margins = new Margins(10, 10, 10, 10);
            PS.Landscape = false;
            PD.DefaultPageSettings = PS;
            PD.Print();
        }
    }
}
