/*
 * Prints stickers from a data table, using a layout file that is read once at construction. The
 * constructor loads either the regular or the price-tag layout into the inherited ds and objects.
 * It then fixes the scaled page, margin, sticker and gap sizes, along with the column, row and
 * per-page counts. PrintStickers sends each data row to a StickerPrinter with its quantity, while
 * PrintStickers1 expands all rows into one label list sent in a single call. CreateDocument draws
 * every copy onto fixed pages with the inherited StickerLayout. Rows need Barcode and Quantity
 * columns, plus a column for each variable text field.
 */
using YetiStickerPrinter;
using ImsPosLibraryCore.Helper;
using System.Windows.Documents;
using System.Data;
using System.Windows.Markup;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System;
using ImsPosLibrary.Helpers;

namespace POS.ViewModel
{
    public class PrintBarcodeStickers : LayoutDesignViewModel
    {
        private const double mmFactor = 3.7795296;

        /// <summary>
        /// The constructor overwrites these from the layout file. If loading throws first, these
        /// starting values stay and the row, column and per-page counts stay 0, so CreateDocument
        /// draws no pages.
        /// </summary>
        double PAPER_SIZE_WIDTH = 797.48;
        double PAPER_SIZE_HEIGHT = 1096.06;

        double STICKER_WIDTH = 143.622; //38 mm
        double STICKER_HEIGHT = 78.6142; //20.8 mmm
        double LEFT_MARGIN = 15.1181184;
        double TOP_MARGIN = 41.5748256;
        double GAP_BETWEEN_STICKERS_VERTICAL = 11.3385888; //3 mm
        double GAP_BETWEEN_STICKERS_HORIZONTAL;
        double NUMBER_OF_ROWS;
        double NUMBER_OF_COLUMN;
        double STICKERS_PER_PAGE;

        string xmlPath = Directory.GetCurrentDirectory() + "\\PRINTLAYOUT.xml";

        
        /// <summary>
        /// The base constructor has already created an empty ds, so ReadXml fills it here; PriceTag
        /// picks the second layout file.
        /// </summary>
        public PrintBarcodeStickers(bool PriceTag = false)
        {
            try
            {
                if (!PriceTag)
                {
                    ds.ReadXml(xmlPath);
                }
                else
                {
                    ds.ReadXml(Environment.CurrentDirectory + "\\PRINTLAYOUT_PRICE.xml");

                }
                PaperLayoutObj = getLayoutValueFromXml();
                BarcodeObj = getBarcodeValueFromXml();
                TextFieldList = getTextValueFromXml();

                PAPER_SIZE_WIDTH = mmFactor * PaperLayoutObj.PaperWidth;
                PAPER_SIZE_HEIGHT = mmFactor * PaperLayoutObj.PaperHeight;
                TOP_MARGIN = mmFactor * PaperLayoutObj.TopMargin;
                LEFT_MARGIN = mmFactor * PaperLayoutObj.LeftMargin;
                STICKER_WIDTH = mmFactor * PaperLayoutObj.StickerWidth;
                STICKER_HEIGHT = mmFactor * PaperLayoutObj.StickerHeight;
                GAP_BETWEEN_STICKERS_VERTICAL = mmFactor * PaperLayoutObj.VerticalGap;
                GAP_BETWEEN_STICKERS_HORIZONTAL = mmFactor * PaperLayoutObj.HorizontalGap;

                // These are floored counts, and NUMBER_OF_COLUMN is also passed to the printer as
                // the number of stickers across.
                NUMBER_OF_COLUMN = Math.Floor(calculateNoOfColumnInAPage(PAPER_SIZE_WIDTH, LEFT_MARGIN, STICKER_WIDTH, GAP_BETWEEN_STICKERS_VERTICAL));
                NUMBER_OF_ROWS = Math.Floor(calculateNoRowsInAPage(PAPER_SIZE_HEIGHT, TOP_MARGIN, STICKER_HEIGHT, GAP_BETWEEN_STICKERS_HORIZONTAL));
                STICKERS_PER_PAGE = NUMBER_OF_COLUMN * NUMBER_OF_ROWS;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }

        /// <summary>
        /// Makes one StickerPrinter from the layout and calls it once per data row with that row's
        /// Quantity. A variable text field takes its value from the row column named by its Field,
        /// so data must have those columns as well as Barcode and Quantity.
        /// </summary>
        public void PrintStickers(DataTable data)
        {
            StickerPrinter p = new StickerPrinter(PaperLayoutObj.PrinterName, PaperLayoutObj.PaperWidth, PaperLayoutObj.StickerWidth, PaperLayoutObj.StickerHeight, PaperLayoutObj.PrintSpeed
                , PaperLayoutObj.Sensor, PaperLayoutObj.VerticalGap, PaperLayoutObj.HorizontalGap, PaperLayoutObj.Offset, PaperLayoutObj.LeftMargin, PaperLayoutObj.TopMargin, PaperLayoutObj.PrintDensity);

            foreach (DataRow row in data.Rows)
            {
                var Barcode = new PrintTextField
                {
                    X = BarcodeObj.X,
                    Y = BarcodeObj.Y,
                    Height = BarcodeObj.Height,
                    Rotation = (int)BarcodeObj.Rotation,
                    BarcodeReadable = BarcodeObj.ReadableBarcode,
                    Text = row["Barcode"].ToString(),
                };
                List<PrintTextField> TxtLst = new List<PrintTextField>();
                foreach (var item in TextFieldList)
                {

                    // A fixed field prints its Content unchanged; rotation is truncated to a whole
                    // number and text longer than MaxLength is cut, so MaxLength 10 turns
                    // Chocolate Cookies into Chocolate followed by the space.
                    string txt = item.IsVariable ? row[item.Field].ToString() : item.Content;

                    TxtLst.Add(new PrintTextField
                    {
                        X = item.X,
                        Y = item.Y,
                        Rotation = (int)item.Rotation,
                        Text = txt.Length > item.MaxLength ? txt.Substring(0, item.MaxLength) : txt,
                        FontSize = Convert.ToInt32(item.FontSize),
                    });
                }
                p.PrintSticker(Barcode, int.Parse(row["Quantity"].ToString()), TxtLst.ToArray(), (int)NUMBER_OF_COLUMN);
            }
        }

        /// <summary>
        /// Builds the same fields as PrintStickers, plus the font name, but repeats each row
        /// Quantity times into one label list. That list goes to the printer in a single call, and
        /// the copies of a row share the same PrintTextField objects.
        /// </summary>
        public void PrintStickers1(DataTable data)
        {
            List<BarcodeLabel> Lst = new List<BarcodeLabel>();
            StickerPrinter p = new StickerPrinter(PaperLayoutObj.PrinterName, PaperLayoutObj.PaperWidth, PaperLayoutObj.StickerWidth, PaperLayoutObj.StickerHeight, PaperLayoutObj.PrintSpeed
                , PaperLayoutObj.Sensor, PaperLayoutObj.VerticalGap, PaperLayoutObj.HorizontalGap, PaperLayoutObj.Offset, PaperLayoutObj.LeftMargin, PaperLayoutObj.TopMargin, PaperLayoutObj.PrintDensity);

            foreach (DataRow row in data.Rows)
            {
                var Barcode = new PrintTextField
                {
                    X = BarcodeObj.X,
                    Y = BarcodeObj.Y,
                    Height = BarcodeObj.Height,
                    Rotation = (int)BarcodeObj.Rotation,
                    BarcodeReadable = BarcodeObj.ReadableBarcode,
                    Text = row["Barcode"].ToString(),
                };
                List<PrintTextField> TxtLst = new List<PrintTextField>();
                foreach (var item in TextFieldList)
                {

                    string txt = item.IsVariable ? row[item.Field].ToString() : item.Content;

                    TxtLst.Add(new PrintTextField
                    {
                        X = item.X,
                        Y = item.Y,
                        Rotation = (int)item.Rotation,
                        Text = txt.Length > item.MaxLength ? txt.Substring(0, item.MaxLength) : txt,
                        FontSize = Convert.ToInt32(item.FontSize),
                        FontName = item.FontFamily
                    });
                }
                for (int i = 0; i < int.Parse(row["Quantity"].ToString()); i++)
                {
                    Lst.Add(new BarcodeLabel { BCode = Barcode, TextFields = TxtLst.ToArray() });
                }

            }

            p.PrintSticker1(Lst.ToArray(), (int)NUMBER_OF_COLUMN);


        }
        private FixedPage CreatePage()
        {

            var page = new FixedPage()
            {
                Background = Brushes.White,
                Width = PAPER_SIZE_WIDTH,
                Height = PAPER_SIZE_HEIGHT
            };

            return page;
        }

        /// <summary>
        /// Draws every copy onto pages as the base CreateDocument does, but with each row's own
        /// barcode, item code, description and price. Rows are first expanded into tblQty, one row
        /// per copy. Quantities 3 and 2 for items A and B give A, A, A, B, B and a TotalQty of 5,
        /// and count walks those rows in order.
        /// </summary>
        public FixedDocument CreateDocument(DataTable data)
        {
            FixedDocument doc = new FixedDocument();
            doc.DocumentPaginator.PageSize = new Size(PAPER_SIZE_WIDTH, PAPER_SIZE_HEIGHT);
            DataTable tblQty = new DataTable();
            tblQty.Columns.Add("Barcode");
            tblQty.Columns.Add("Price");
            tblQty.Columns.Add("Desc");
            tblQty.Columns.Add("Itemcode");

            double TotalQty = 0;
            foreach (DataRow row in data.Rows)
            {
                for (int j = 0; j < Convert.ToDouble(row["Quantity"]); j++)
                {
                    DataRow newRow = tblQty.NewRow();
                    // ToString turns a DBNull cell into an empty string, so the string casts below
                    // don't fail.
                    newRow["Barcode"] = row["Barcode"].ToString();
                    newRow["Price"] = row["Price"].ToString();
                    newRow["Desc"] = row["Desc"].ToString();
                    newRow["Itemcode"] = row["Itemcode"].ToString();
                    tblQty.Rows.Add(newRow);
                }
                TotalQty += Convert.ToDouble(row["Quantity"]);
            }

            if (TotalQty > 0 && STICKERS_PER_PAGE > 0)
            {
                string barcodeString = "";
                string price = "";
                string desc = "";
                string itemcode = "";
                // If the sticker does not fit, STICKERS_PER_PAGE is 0 and no pages are
                // created.
                double PAGE_NUMBER = Math.Ceiling(TotalQty / STICKERS_PER_PAGE);
                int count = 0;
                // use a loop through all your pages
                for (int i = 0; i < PAGE_NUMBER; i++)
                {
                    // create a blank page
                    var page1 = new PageContent();
                    var page = CreatePage();
                    for (int j = 0; j < NUMBER_OF_ROWS; j++)
                        for (int k = 0; k < NUMBER_OF_COLUMN; k++)
                        {
                            if (count < TotalQty)
                            {
                                barcodeString = (string)tblQty.Rows[count]["Barcode"];
                                price = (string)tblQty.Rows[count]["Price"];
                                desc = (string)tblQty.Rows[count]["Desc"];
                                itemcode = (string)tblQty.Rows[count]["Itemcode"];
                                // A price gets the Rs prefix, while an empty one stays empty so a
                                // Rate field prints nothing.
                                if (String.IsNullOrEmpty(price))
                                {
                                    price = "";
                                }
                                else
                                {
                                    price = "Rs " + price;
                                }

                                var c = StickerLayout(barcodeString, itemcode, desc, price);
                                // Positions use the sizes fixed in the constructor, which are
                                // already scaled, so no mmFactor is applied here.
                                FixedPage.SetTop(c, TOP_MARGIN + (STICKER_HEIGHT + GAP_BETWEEN_STICKERS_HORIZONTAL) * j);
                                FixedPage.SetLeft(c, LEFT_MARGIN + (STICKER_WIDTH + GAP_BETWEEN_STICKERS_VERTICAL) * k);
                                page.Children.Add(c);
                                count++;
                            }
                        }
                    page.Measure(new Size(PAPER_SIZE_WIDTH, PAPER_SIZE_HEIGHT));
                    page.Arrange(new Rect(new Point(), new Size(PAPER_SIZE_WIDTH, PAPER_SIZE_HEIGHT)));
                    page.UpdateLayout();
                    ((IAddChild)page1).AddChild(page);
                    doc.Pages.Add(page1);
                }
            }
            return doc;
        }
    }
}
