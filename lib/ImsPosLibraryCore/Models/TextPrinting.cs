using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A bill layout for text (raw) printing: header, item table and footer, laid out on a paper
    /// paperwidth characters wide. The layouts are kept as JSON in the printformat table.
    /// </summary>
    public class TextPrinting
    {
        public int paperwidth { get; set; }
        public Header header { get; set; }
        public TableText table { get; set; }
        public Footer footer { get; set; }

        /// <summary>
        /// Lays the layout out as text: the header's titles (centred), text lines and column lines;
        /// the table's column headings and footer rows between rules; then the footer's column lines
        /// and text lines. With no paper width, texts are neither fitted nor wrapped.
        /// </summary>
        public string generatePrintText()
        {
            var lines = new List<string>();
            if (header != null)
            {
                lines.AddRange(header.titles.Select(t => Centre(t.text)));
                lines.AddRange(header.multiTextLines.SelectMany(t => Wrap(t.text)));
                lines.AddRange(header.multiColumnLines.Select(r => Columns(r.cols)));
            }
            if (table != null)
            {
                lines.Add(Rule());
                lines.Add(Columns(table.headercolumns));
                lines.Add(Rule());
                lines.AddRange(table.gridFooters.Select(r => Columns(r.cols)));
                lines.Add(Rule());
            }
            if (footer != null)
            {
                lines.AddRange(footer.multiColumnLines.Select(r => Columns(r.cols)));
                lines.AddRange(footer.multiTextLines.SelectMany(t => Wrap(t.text)));
            }
            return string.Join(Environment.NewLine, lines);
        }

        private string Rule()
        {
            return new string('-', Math.Max(paperwidth, 0));
        }

        private string Centre(string text)
        {
            text = Fit(text, paperwidth);
            return paperwidth > 0 ? text.PadLeft((paperwidth + text.Length) / 2).PadRight(paperwidth) : text;
        }

        /// <summary>Splits the text at its line breaks and cuts each line to the paper width.</summary>
        private IEnumerable<string> Wrap(string text)
        {
            foreach (var line in (text ?? "").Replace("\r", "").Split('\n'))
            {
                if (paperwidth <= 0 || line.Length <= paperwidth)
                    yield return line;
                else
                    for (int i = 0; i < line.Length; i += paperwidth)
                        yield return line.Substring(i, Math.Min(paperwidth, line.Length - i));
            }
        }

        /// <summary>
        /// One line of equal-width columns; the last column is right-aligned (amounts), the others
        /// left-aligned.
        /// </summary>
        private string Columns(IList<SingleText> cols)
        {
            if (paperwidth <= 0)
                return string.Join(" ", cols.Select(c => c.text));
            int width = cols.Count == 0 ? 0 : paperwidth / cols.Count;
            return string.Concat(cols.Select((c, i) => i == cols.Count - 1 ? Fit(c.text, width).PadLeft(width) : Fit(c.text, width).PadRight(width)));
        }

        private static string Fit(string text, int width)
        {
            text = text ?? "";
            return width > 0 && text.Length > width ? text.Substring(0, width) : text;
        }
    }

    /// <summary>One piece of text of a layout: a title, a table heading or a cell of a column line.</summary>
    public class SingleText
    {
        public string text { get; set; }
    }

    /// <summary>A block of text that may run over several printed lines.</summary>
    public class MultiText
    {
        public string text { get; set; }
    }

    /// <summary>One printed line split into columns of equal width.</summary>
    public class TextRow
    {
        public ObservableCollection<SingleText> cols { get; set; } = new ObservableCollection<SingleText>();
    }

    /// <summary>The lines under the item table: column lines (totals) and text lines.</summary>
    public class Footer
    {
        public ObservableCollection<MultiText> multiTextLines { get; set; } = new ObservableCollection<MultiText>();
        public ObservableCollection<TextRow> multiColumnLines { get; set; } = new ObservableCollection<TextRow>();
    }

    /// <summary>The lines above the item table: the footer's kinds of line under centred titles.</summary>
    public class Header : Footer
    {
        public ObservableCollection<SingleText> titles { get; set; } = new ObservableCollection<SingleText>();
    }

    /// <summary>The item table: its column headings and the rows under the items (sub-totals).</summary>
    public class TableText
    {
        public ObservableCollection<SingleText> headercolumns { get; set; } = new ObservableCollection<SingleText>();
        public ObservableCollection<TextRow> gridFooters { get; set; } = new ObservableCollection<TextRow>();
    }
}
