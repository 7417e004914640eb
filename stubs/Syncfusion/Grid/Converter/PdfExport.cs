// Stands in for Syncfusion's SfDataGrid PDF export (Syncfusion.UI.Xaml.Grid.Converter:
// ExportToPdfGrid, PdfExportingOptions): the grid's rows as a PdfGrid to draw with the PDF stand-in.
using System.ComponentModel;
using System.Linq;
using Syncfusion.Pdf.Grid;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    public class PdfExportingOptions
    {
        /// <summary>Narrow all columns, and the type with them, so that they fit the page width.</summary>
        public bool FitAllColumnsInOnePage { get; set; }
    }

    public static partial class GridExportExtensions
    {
        /// <summary>
        /// The grid's visible columns over the view's records (stacked headers, headers, group
        /// captions, records and summaries) as a PdfGrid in the grid's font; pixel sizes become
        /// points (x 0.75).
        /// </summary>
        public static PdfGrid ExportToPdfGrid(this SfDataGrid grid, ICollectionView view, PdfExportingOptions options)
        {
            float[] widths = grid.Columns.Where(c => !c.IsHidden).Select(c => (float)(c.LayoutWidth * 0.75)).ToArray();
            string fontName = grid.FontFamily.Source.Split(',')[0].Trim();
            return new PdfGrid(GridRows.Build(grid, view, true, true), widths, options.FitAllColumnsInOnePage, fontName, (float)(grid.FontSize * 0.75));
        }
    }
}
