using POS.Models;
using POS.ViewModel;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;

namespace POS.UserInterfaces
{
    /// <summary>
    /// Shows barcode stickers laid out on pages (paper size, margins, rows and columns, gaps); the
    /// viewer's Print button sends the pages to a printer through WPF printing.
    /// </summary>
    public partial class PrintStickers : Window
    {
        /// <summary>
        /// With data (rows of Barcode, Price, Desc, Itemcode and Quantity) the stickers of those rows
        /// are laid out in the saved layout file, as PrintBarcodeStickers does; without it the
        /// designed sticker (barcode, paper layout, text fields, all in millimetres) is shown quantity
        /// times.
        /// </summary>
        public PrintStickers(DataTable data, double quantity, BarcodeField barcode, PaperLayout layout, ObservableCollection<TextField> textFields)
        {
            InitializeComponent();
            StickerViewer.Document = data == null
                ? new LayoutDesignViewModel().CreateDocument(quantity, barcode, layout, textFields)
                : new PrintBarcodeStickers().CreateDocument(data);
        }
    }
}
