// Stand-in for YetiStickerPrinter.StickerPrinter, which no package registry here serves: writes the
// stickers in TSPL (the command language of TSC-type label printers) and sends it as a raw job.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using RawPrintFunctions;

namespace YetiStickerPrinter
{
    /// <summary>
    /// A label printer with a roll of stickers that may hold several stickers side by side.
    /// Sizes are millimetres; the printer is taken to print 203 dpi (8 dots a millimetre).
    /// </summary>
    public class StickerPrinter
    {
        private const double DotsPerMm = 8;
        private readonly string _PrinterName;
        private readonly string _Setup;
        private readonly double _StickerWidth, _VerticalGap, _LeftMargin, _TopMargin;

        /// <param name="verticalGap">Gap between stickers side by side.</param>
        /// <param name="horizontalGap">Gap between one row of stickers and the next, which the sensor finds.</param>
        /// <param name="sensor">"1" for a black-mark sensor, anything else for a gap sensor.</param>
        /// <param name="offset">Extra feed after printing, in mm; empty for none.</param>
        /// <param name="density">Darkness 0 to 15; empty for the printer's own.</param>
        public StickerPrinter(string printerName, double paperWidth, double stickerWidth, double stickerHeight, double speed,
            string sensor, double verticalGap, double horizontalGap, string offset, double leftMargin, double topMargin, string density)
        {
            _PrinterName = printerName;
            _StickerWidth = stickerWidth;
            _VerticalGap = verticalGap;
            _LeftMargin = leftMargin;
            _TopMargin = topMargin;
            var setup = new StringBuilder();
            setup.AppendLine(Invariant("SIZE {0} mm,{1} mm", paperWidth, stickerHeight));
            setup.AppendLine(Invariant("{0} {1} mm,0 mm", sensor == "1" ? "BLINE" : "GAP", horizontalGap));
            setup.AppendLine(Invariant("SPEED {0}", speed));
            if (!string.IsNullOrWhiteSpace(density))
                setup.AppendLine("DENSITY " + density.Trim());
            if (!string.IsNullOrWhiteSpace(offset))
                setup.AppendLine("OFFSET " + offset.Trim() + " mm");
            setup.AppendLine("DIRECTION 1");
            _Setup = setup.ToString();
        }

        /// <summary>Prints quantity copies of one sticker, columns of them side by side.</summary>
        public void PrintSticker(PrintTextField barcode, int quantity, PrintTextField[] textFields, int columns)
        {
            var label = new BarcodeLabel { BCode = barcode, TextFields = textFields };
            PrintSticker1(Enumerable.Repeat(label, Math.Max(quantity, 0)).ToArray(), columns);
        }

        /// <summary>Prints the stickers in order, filling each row of columns stickers from the left, in one job.</summary>
        public void PrintSticker1(BarcodeLabel[] labels, int columns)
        {
            if (labels.Length == 0)
                return;
            columns = Math.Max(columns, 1);
            var job = new StringBuilder(_Setup);
            for (int first = 0; first < labels.Length; first += columns)
            {
                job.AppendLine("CLS");
                for (int k = 0; k < columns && first + k < labels.Length; k++)
                    AppendLabel(job, labels[first + k], _LeftMargin + k * (_StickerWidth + _VerticalGap));
                job.AppendLine("PRINT 1,1");
            }
            RawPrinterHelper.SendStringToPrinter(_PrinterName, job.ToString(), "Stickers");
        }

        private void AppendLabel(StringBuilder job, BarcodeLabel label, double left)
        {
            var bcode = label.BCode;
            if (bcode != null && !string.IsNullOrEmpty(bcode.Text))
                job.AppendLine(Invariant("BARCODE {0},{1},\"128\",{2},{3},{4},2,2,\"{5}\"", Dots(left + bcode.X), Dots(_TopMargin + bcode.Y),
                    Dots(bcode.Height), bcode.BarcodeReadable == 1 ? 1 : 0, bcode.Rotation, Quote(bcode.Text)));
            foreach (var field in label.TextFields ?? new PrintTextField[0])
            {
                string font = string.IsNullOrWhiteSpace(field.FontName) ? "0" : field.FontName.Trim().ToUpperInvariant() + ".TTF";
                job.AppendLine(Invariant("TEXT {0},{1},\"{2}\",{3},{4},{4},\"{5}\"", Dots(left + field.X), Dots(_TopMargin + field.Y),
                    font, field.Rotation, Math.Max(field.FontSize, 1), Quote(field.Text)));
            }
        }

        private static int Dots(double mm)
        {
            return (int)Math.Round(mm * DotsPerMm);
        }

        /// <summary>TSPL writes a double quote inside a string as \["].</summary>
        private static string Quote(string text)
        {
            return (text ?? string.Empty).Replace("\"", "\\[\"]");
        }

        private static string Invariant(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
