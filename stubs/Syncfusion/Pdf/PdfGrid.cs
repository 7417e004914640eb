// Stands in for Syncfusion.Pdf.Grid (PdfGrid, PdfGridLayoutFormat): a table of laid-out grid rows
// drawn onto PDF pages, continuing on new pages with the header rows repeated.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.UI.Xaml.Grid;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridLayoutFormat
    {
        /// <summary>
        /// Layout and Break are only stored in this stub. Draw never reads the format and always
        /// continues the table on new pages, which Syncfusion does for Paginate.
        /// </summary>
        public PdfLayoutType Layout { get; set; }

        public PdfLayoutBreakType Break { get; set; }
    }

    public class PdfGrid
    {
        private static readonly XColor HeaderFill = XColor.FromArgb(240, 240, 240);
        private readonly List<RowInfo> _rows;
        private readonly float[] _widths;
        private readonly bool _fitAllColumns;
        private readonly string _fontName;
        private readonly float _fontSize;

        /// <param name="widths">Column widths in points.</param>
        /// <param name="fitAllColumns">Narrow the columns (and the type with them) to the page width.</param>
        internal PdfGrid(List<RowInfo> rows, float[] widths, bool fitAllColumns, string fontName, float fontSize)
        {
            _rows = rows;
            _widths = widths;
            _fitAllColumns = fitAllColumns;
            _fontName = fontName;
            _fontSize = fontSize;
        }

        /// <summary>
        /// Draws the table from the location on the page down; rows that do not fit continue at
        /// the top of new pages added to the document, each starting with the header rows.
        /// </summary>
        public void Draw(PdfPage page, PointF location, PdfGridLayoutFormat format)
        {
            // Draw returns nothing in this stub, while Syncfusion's Draw returns a layout result
            // that gives the last page used and the bounds drawn.
            PdfDocument document = page.Document;
            float total = _widths.Sum();
            float available = document.PageSettings.Width - location.X;
            float scale = _fitAllColumns && total > available ? available / total : 1;
            float[] widths = _widths.Select(w => w * scale).ToArray();
            float fontSize = Math.Max(4, _fontSize * scale);
            float rowHeight = fontSize * 1.8f;
            List<RowInfo> headers = _rows.TakeWhile(r => r.RowType == RowType.StackedHeaderRow || r.RowType == RowType.HeaderRow).ToList();

            float y = location.Y;
            foreach (RowInfo header in headers)
                y += DrawRow(page.Graphics, header, location.X, y, widths, fontSize, rowHeight);
            foreach (RowInfo row in _rows.Skip(headers.Count))
            {
                if (y + rowHeight > document.ClientHeight)
                {
                    page = document.Pages.Add();
                    y = 0;
                    foreach (RowInfo header in headers)
                        y += DrawRow(page.Graphics, header, location.X, y, widths, fontSize, rowHeight);
                }
                y += DrawRow(page.Graphics, row, location.X, y, widths, fontSize, rowHeight);
            }
        }

        private float DrawRow(PdfGraphics graphics, RowInfo row, float left, float y, float[] widths, float fontSize, float rowHeight)
        {
            bool record = row.RowType == RowType.DefaultRow;
            PdfTrueTypeFont font = new PdfTrueTypeFont(_fontName, fontSize, !record);
            foreach (CellInfo cell in row.Cells)
            {
                float x = left + widths.Take(cell.ColumnIndex).Sum();
                float width = widths.Skip(cell.ColumnIndex).Take(Math.Max(1, cell.ColumnSpan)).Sum();
                graphics.DrawRectangle(record ? (XColor?)null : HeaderFill, new RectangleF(x, y, width, rowHeight));
                PdfTextAlignment alignment = PdfTextAlignment.Left;
                if (cell.Column != null && row.RowType != RowType.HeaderRow && row.RowType != RowType.StackedHeaderRow)
                    alignment = cell.Column.TextAlignment == System.Windows.TextAlignment.Right ? PdfTextAlignment.Right
                        : cell.Column.TextAlignment == System.Windows.TextAlignment.Center ? PdfTextAlignment.Center : PdfTextAlignment.Left;
                graphics.DrawString(cell.Text, font, PdfBrushes.Black, new RectangleF(x + 2, y, Math.Max(1, width - 4), rowHeight),
                    new PdfStringFormat(alignment, PdfVerticalAlignment.Middle));
            }
            return rowHeight;
        }
    }
}
