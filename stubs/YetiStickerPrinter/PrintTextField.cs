// Stand-in for YetiStickerPrinter's PrintTextField and BarcodeLabel, which no package registry here
// serves: what is printed on one sticker.
namespace YetiStickerPrinter
{
    /// <summary>A text or a barcode on a sticker. X, Y and Height are millimetres from the sticker's top-left corner.</summary>
    public class PrintTextField
    {
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>Height of the bars (barcodes only).</summary>
        public double Height { get; set; }
        /// <summary>Degrees clockwise: 0, 90, 180 or 270.</summary>
        public int Rotation { get; set; }
        /// <summary>1 prints the code as text under the bars (barcodes only).</summary>
        public byte BarcodeReadable { get; set; }
        public string Text { get; set; }
        /// <summary>Points (texts only).</summary>
        public int FontSize { get; set; }
        /// <summary>A TrueType font stored in the printer, e.g. "Arial" for ARIAL.TTF; empty takes the printer's own font.</summary>
        public string FontName { get; set; }
    }

    /// <summary>One sticker: its barcode and its texts.</summary>
    public class BarcodeLabel
    {
        public PrintTextField BCode { get; set; }
        public PrintTextField[] TextFields { get; set; }
    }
}
