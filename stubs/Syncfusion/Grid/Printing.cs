// Stands in for Syncfusion's SfDataGrid printing (Syncfusion.UI.Xaml.Grid.PrintSettings,
// GridPrintManager, PrintPreviewAreaControl), handed on to WPF printing: the grid's rows are laid
// out on fixed pages that a DocumentViewer previews and a PrintDialog prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Grid
{
    /// <summary>How the grid is printed.</summary>
    public class PrintSettings : DependencyObject
    {
        public PrintSettings()
        {
            AllowColumnWidthFitToPrintPage = true;
        }

        /// <summary>
        /// True: columns wider than the page together are narrowed to fit it. False: columns keep
        /// their widths and those that do not fit go on further pages.
        /// </summary>
        public bool AllowColumnWidthFitToPrintPage { get; set; }

        /// <summary>Whether the stacked header rows are printed above the column headers.</summary>
        public bool CanPrintStackedHeaders { get; set; }
    }

    /// <summary>
    /// Lays a grid out on pages: the headers repeat at the top of each page, records, group
    /// captions and summaries follow, and each page is numbered at the bottom.
    /// </summary>
    public class GridPrintManager
    {
        private const double Margin = 48;
        private readonly SfDataGrid _grid;

        public GridPrintManager(SfDataGrid grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// The text drawn for one cell: the grid's font, bold outside record rows, aligned as its
        /// column. The caller then fits it to the cell's width.
        /// </summary>
        protected virtual FormattedText GetFormattedText(RowInfo rowInfo, CellInfo cellInfo, string cellValue)
        {
            Typeface typeface = new Typeface(_grid.FontFamily, _grid.FontStyle,
                rowInfo.RowType == RowType.DefaultRow ? FontWeights.Normal : FontWeights.Bold, FontStretches.Normal);
            FormattedText text = new FormattedText(cellValue ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                typeface, _grid.FontSize, Brushes.Black, VisualTreeHelper.GetDpi(_grid).PixelsPerDip);
            if (cellInfo.Column != null && rowInfo.RowType != RowType.HeaderRow && rowInfo.RowType != RowType.StackedHeaderRow)
                text.TextAlignment = cellInfo.Column.TextAlignment;
            return text;
        }

        /// <summary>Lays the grid out on pages of the given size (in device-independent pixels).</summary>
        internal FixedDocument CreateDocument(Size pageSize)
        {
            double width = pageSize.Width - 2 * Margin;
            double bottom = pageSize.Height - Margin - 20;
            List<RowInfo> rows = GridRows.Build(_grid, _grid.View, _grid.PrintSettings.CanPrintStackedHeaders, true);
            List<RowInfo> headers = rows.TakeWhile(r => r.RowType == RowType.StackedHeaderRow || r.RowType == RowType.HeaderRow).ToList();
            double[] widths = _grid.Columns.Where(c => !c.IsHidden).Select(c => c.LayoutWidth).ToArray();
            if (_grid.PrintSettings.AllowColumnWidthFitToPrintPage && widths.Sum() > width)
            {
                double scale = width / widths.Sum();
                widths = widths.Select(w => w * scale).ToArray();
            }

            List<PrintPage> pages = new List<PrintPage>();
            foreach (Tuple<int, int> band in Bands(widths, width))
            {
                List<RowLayout> headerLayouts = headers.Select(h => Layout(h, band, widths)).ToList();
                PrintPage page = null;
                double y = 0;
                foreach (RowInfo row in rows.Skip(headers.Count))
                {
                    RowLayout layout = Layout(row, band, widths);
                    if (page == null || y + layout.Height > bottom)
                        page = StartPage(pages, pageSize, headerLayouts, out y);
                    y += Draw(page, layout, y);
                }
                if (page == null)
                    StartPage(pages, pageSize, headerLayouts, out y);
            }

            FixedDocument document = new FixedDocument();
            document.DocumentPaginator.PageSize = pageSize;
            for (int i = 0; i < pages.Count; i++)
            {
                FormattedText number = GetFormattedText(new RowInfo(RowType.DefaultRow, null, null), new CellInfo(null, null, null, 0, 1),
                    string.Format(CultureInfo.CurrentCulture, "Page {0} of {1}", i + 1, pages.Count));
                pages[i].Add(dc => dc.DrawText(number, new Point(pageSize.Width - Margin - number.Width, pageSize.Height - Margin - number.Height)));
                FixedPage fixedPage = new FixedPage { Width = pageSize.Width, Height = pageSize.Height };
                fixedPage.Children.Add(pages[i]);
                document.Pages.Add(new PageContent { Child = fixedPage });
            }
            return document;
        }

        /// <summary>
        /// Groups the columns (first, last) into page-wide bands; one band when they fit.
        /// </summary>
        private static List<Tuple<int, int>> Bands(double[] widths, double width)
        {
            List<Tuple<int, int>> bands = new List<Tuple<int, int>>();
            int first = 0;
            double used = 0;
            for (int i = 0; i < widths.Length; i++)
            {
                if (i > first && used + widths[i] > width)
                {
                    bands.Add(Tuple.Create(first, i - 1));
                    first = i;
                    used = 0;
                }
                used += widths[i];
            }
            bands.Add(Tuple.Create(first, widths.Length - 1));
            return bands;
        }

        /// <summary>Starts a page with the header rows drawn at its top; y is where the next row goes.</summary>
        private static PrintPage StartPage(List<PrintPage> pages, Size pageSize, List<RowLayout> headers, out double y)
        {
            PrintPage page = new PrintPage(pageSize);
            pages.Add(page);
            y = Margin;
            foreach (RowLayout header in headers)
                y += Draw(page, header, y);
            return page;
        }

        /// <summary>Fits the cells of a row that fall inside the band to their columns.</summary>
        private RowLayout Layout(RowInfo row, Tuple<int, int> band, double[] widths)
        {
            RowLayout layout = new RowLayout { Fill = row.RowType == RowType.DefaultRow ? null : Brushes.WhiteSmoke };
            foreach (CellInfo cell in row.Cells)
            {
                int first = Math.Max(cell.ColumnIndex, band.Item1);
                int last = Math.Min(cell.ColumnIndex + Math.Max(1, cell.ColumnSpan) - 1, band.Item2);
                if (first > last)
                    continue;
                double x = Margin + widths.Skip(band.Item1).Take(first - band.Item1).Sum();
                double w = widths.Skip(first).Take(last - first + 1).Sum();
                FormattedText text = GetFormattedText(row, cell, cell.Text);
                text.MaxTextWidth = Math.Max(1, w - 4);
                text.MaxLineCount = 1;
                text.Trimming = TextTrimming.CharacterEllipsis;
                layout.Cells.Add(Tuple.Create(x, w, text));
            }
            layout.Height = (layout.Cells.Count == 0 ? _grid.FontSize * 1.3 : layout.Cells.Max(c => c.Item3.Height)) + 4;
            return layout;
        }

        /// <summary>Draws a laid-out row at height y and returns its height.</summary>
        private static double Draw(PrintPage page, RowLayout layout, double y)
        {
            Pen pen = new Pen(Brushes.Gray, 0.5);
            page.Add(dc =>
            {
                foreach (Tuple<double, double, FormattedText> cell in layout.Cells)
                {
                    dc.DrawRectangle(layout.Fill, pen, new Rect(cell.Item1, y, cell.Item2, layout.Height));
                    dc.DrawText(cell.Item3, new Point(cell.Item1 + 2, y + 2));
                }
            });
            return layout.Height;
        }

        /// <summary>A row fitted to a band: each cell's left edge, width and text, and the row's height.</summary>
        private sealed class RowLayout
        {
            internal readonly List<Tuple<double, double, FormattedText>> Cells = new List<Tuple<double, double, FormattedText>>();
            internal double Height;
            internal Brush Fill;
        }

        /// <summary>One printed page: the drawing steps laid out for it.</summary>
        private sealed class PrintPage : FrameworkElement
        {
            private readonly List<Action<DrawingContext>> _steps = new List<Action<DrawingContext>>();

            internal PrintPage(Size size)
            {
                Width = size.Width;
                Height = size.Height;
            }

            internal void Add(Action<DrawingContext> step)
            {
                _steps.Add(step);
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                foreach (Action<DrawingContext> step in _steps)
                    step(drawingContext);
            }
        }
    }

    /// <summary>
    /// Shows the pages of its print manager (A4) in a DocumentViewer; PrintCommand prints them on a
    /// printer chosen in the print dialog, laid out for that printer's page.
    /// </summary>
    public class PrintPreviewAreaControl : ContentControl
    {
        private static readonly Size A4 = new Size(793.7, 1122.5);
        private GridPrintManager _printManager;

        public PrintPreviewAreaControl()
        {
            PrintCommand = new ActionCommand(Print);
            Loaded += (s, e) => ShowPreview();
        }

        /// <summary>The manager whose pages are shown; they are laid out once the control is loaded.</summary>
        public GridPrintManager PrintManagerBase
        {
            get { return _printManager; }
            set
            {
                _printManager = value;
                if (IsLoaded)
                    ShowPreview();
            }
        }

        public ICommand PrintCommand { get; }

        private void ShowPreview()
        {
            Content = _printManager == null ? null : new DocumentViewer { Document = _printManager.CreateDocument(A4) };
        }

        private void Print()
        {
            if (_printManager == null)
                return;
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() != true)
                return;
            FixedDocument document = _printManager.CreateDocument(new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
            dialog.PrintDocument(document.DocumentPaginator, "Report");
        }

        private sealed class ActionCommand : ICommand
        {
            private readonly Action _action;

            internal ActionCommand(Action action)
            {
                _action = action;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _action();
            }
        }
    }
}
