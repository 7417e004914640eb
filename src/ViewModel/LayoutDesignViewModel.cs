/*
 * Edits and renders a sticker sheet layout made of a paper setup, one barcode and a list of text
 * fields, all bound to the view. The layout is saved to and loaded from PRINTLAYOUT.xml in the
 * working directory, and drawn as a FixedDocument. Save turns each object into a DataTable through
 * reflection and writes the three tables as one DataSet. Load reads that file into ds, and three
 * getters rebuild the objects from row 0 or from every row. Text fields are edited through
 * TextFieldObj: Add puts it into TextFieldList, and Edit Row copies a chosen row back out.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using POS.Library;
using POS.UserInterfaces;
using POS.Models;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System;

namespace POS.ViewModel
{
    public class LayoutDesignViewModel : BaseViewModel
    {
        /// <summary>
        /// Save and Load share this one path, so a save replaces what the next Load reads.
        /// </summary>
        string xmlPath = Directory.GetCurrentDirectory() + "\\PRINTLAYOUT.xml";
        /// <summary>
        /// Holds the last loaded file; the getters read their tables from it, so it must be filled
        /// before they run.
        /// </summary>
        public DataSet ds;

        private double _StickerQuantity;
        private PaperLayout _PaperLayoutObj;
        private BarcodeField _BarcodeObj;
        private TextField _TextFieldObj;
        private TextField _SelectedRow;
        private ObservableCollection<TextField> _TextFieldList;

        /// <summary>
        /// Every layout value is multiplied by this before it becomes a WPF size or position: a
        /// StickerWidth of 38 gives about 143.62.
        /// </summary>
        private double mmFactor = 3.7795296;

        public double StickerQuantity
        {
            get { return _StickerQuantity; }
            set
            {
                _StickerQuantity = value;
                base.OnPropertyChanged("StickerQuantity");
            }
        }

        public PaperLayout PaperLayoutObj
        {
            get { return _PaperLayoutObj; }
            set
            {
                _PaperLayoutObj = value;
                base.OnPropertyChanged("PaperLayoutObj");
            }
        }

        public BarcodeField BarcodeObj
        {
            get { return _BarcodeObj; }
            set
            {
                _BarcodeObj = value;
                base.OnPropertyChanged("BarcodeObj");
            }
        }

        public TextField TextFieldObj
        {
            get { return _TextFieldObj; }
            set
            {
                _TextFieldObj = value;
                base.OnPropertyChanged("TextFieldObj");
            }
        }

        public TextField SelectedRow
        {
            get { return _SelectedRow; }
            set
            {
                _SelectedRow = value;
                base.OnPropertyChanged("SelectedRow");
            }
        }

        public ObservableCollection<TextField> TextFieldList
        {
            get { return _TextFieldList; }
            set
            {
                _TextFieldList = value;
                base.OnPropertyChanged("TextFieldList");
            }
        }
        public RelayCommand AddCommand { get; set; }

        public RelayCommand LoadGridData { get; set; }

        public RelayCommand SaveCommand { get; set; }

        public RelayCommand LoadCommand { get; set; }

        public RelayCommand PreviewCommand { get; set; }

        public LayoutDesignViewModel()
        {
            ds = new DataSet();
            AddCommand = new RelayCommand(ExecuteAdd);
            // Edit Row takes the row chosen in the list (none once that row is taken out to edit).
            LoadGridData = new RelayCommand(ExecuteGrid, o => SelectedRow != null);
            SaveCommand = new RelayCommand(ExecuteSave);
            LoadCommand = new RelayCommand(ExecuteLoad);
            PreviewCommand = new RelayCommand(ExecutePreview);
            PaperLayoutObj = new PaperLayout();
            BarcodeObj = new BarcodeField();
            TextFieldObj = new TextField();
            TextFieldList = new ObservableCollection<TextField>();
        }

        /// <summary>
        /// Counts how many stickers fit across, as a fraction that the callers floor. Each sticker
        /// is counted with the gap after it, and nothing is taken off the right side. Width 210,
        /// margin 4, sticker 38 and gap 3 give 206 / 41 = 5.02, so 5 columns. Scaling all four
        /// inputs by mmFactor leaves the ratio unchanged.
        /// </summary>
        public double calculateNoOfColumnInAPage(double PAPER_SIZE_WIDTH, double SIDE_MARGIN, double STICKER_WIDTH, double GAP_BETWEEN_STICKERS_VERTICAL)
        {
            return (PAPER_SIZE_WIDTH - SIDE_MARGIN) / (STICKER_WIDTH + GAP_BETWEEN_STICKERS_VERTICAL);
        }

        /// <summary>
        /// Same count down the page: height 290, top margin 11, sticker 20.8 and gap 2 give 279 /
        /// 22.8 = 12.24, so 12 rows after the floor.
        /// </summary>
        public double calculateNoRowsInAPage(double PAPER_SIZE_HEIGHT, double TOP_MARGIN, double STICKER_HEIGHT, double GAP_BETWEEN_STICKERS_HORIZONTAL)
        {
            return (PAPER_SIZE_HEIGHT - TOP_MARGIN) / (STICKER_HEIGHT + GAP_BETWEEN_STICKERS_HORIZONTAL);
        }

        private void ExecuteSave(object obj)
        {
            try
            {
            // The table names setup, barcode and text are the names the getters look up after a
            // reload, so they must stay in step with them.
            DataTable tblPaperDesign = ObjectToDataTable(PaperLayoutObj, "setup");
            DataTable tblBarcode = ObjectToDataTable(BarcodeObj, "barcode");
            DataTable tblTextFields = collectionToDataTable("text");
            DataSet data = new DataSet();
            data.DataSetName = "PRINT_LAYOUT";
            data.Tables.AddRange(new DataTable[] { tblPaperDesign, tblBarcode, tblTextFields });
            // delete the file if it exists
            if (File.Exists(xmlPath))
            {
                File.Delete(xmlPath);
            }
            // Each table's rows are written as elements under the PRINT_LAYOUT root, and any
            // exception from building or writing is shown in the message box.
            data.WriteXml(xmlPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Layout Design", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Moves the chosen row into the editor. The row's properties are copied to a fresh
        /// TextField, so edits don't touch the row, and the row leaves the list until Add puts the
        /// edited copy back. The copy must come before the Remove, which works on SelectedRow. A
        /// non-empty Field marks the copy as variable.
        /// </summary>
        private void ExecuteGrid(object obj)
        {
            TextFieldObj = GParse.CopyPropertyValues(SelectedRow, new TextField()) as TextField;
            if (!String.IsNullOrEmpty(TextFieldObj.Field))
            {
                TextFieldObj.IsVariable = true;
            }
            TextFieldList.Remove(SelectedRow);
        }

        /// <summary>
        /// The instance itself goes into the list and the editor gets a new one, so later typing in
        /// the form can't change the row just added.
        /// </summary>
        private void ExecuteAdd(object obj)
        {
            TextFieldList.Add(TextFieldObj);
            TextFieldObj = new TextField();
        }
        /// <summary>
        /// Reads into a new DataSet so rows from an earlier load aren't read in alongside the new
        /// ones. The setup and barcode tables must exist with a row, or the getters throw and the
        /// error is shown; a missing text table only gives an empty list.
        /// </summary>
        private void ExecuteLoad(object obj)
        {
            try
            {
            ds = new DataSet();
            ds.ReadXml(xmlPath);

            BarcodeObj = getBarcodeValueFromXml();
            PaperLayoutObj = getLayoutValueFromXml();
            TextFieldList = getTextValueFromXml();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Layout Design", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Opens a preview window with the current layout, barcode, text fields and
        /// StickerQuantity; errors while building it are shown in a message box.
        /// </summary>
        private void ExecutePreview(object obj)
        {
            try
            {
            PrintStickers obj1 = new PrintStickers(null, StickerQuantity, BarcodeObj, PaperLayoutObj, TextFieldList);
            obj1.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Layout Design", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A blank white page the size of the paper, in scaled units.
        /// </summary>
        private FixedPage CreatePage()
        {

            var page = new FixedPage()
            {
                Background = Brushes.White,
                Width = mmFactor * PaperLayoutObj.PaperWidth,
                Height = mmFactor * PaperLayoutObj.PaperHeight
            };

            return page;
        }

        /// <summary>
        /// Draws Q copies of the current barcode onto as many pages as needed. The arguments first
        /// replace the view model's own layout, barcode and text fields, because StickerLayout
        /// reads them from there. A Q of zero or less gives a document with its page size set and
        /// no pages.
        /// </summary>
        public FixedDocument CreateDocument(double Q, BarcodeField b, PaperLayout p, ObservableCollection<TextField> o)
        {
            PaperLayoutObj = p;
            BarcodeObj = b;
            TextFieldList = o;
            var doc = new FixedDocument();
            doc.DocumentPaginator.PageSize = new Size(mmFactor * PaperLayoutObj.PaperWidth, mmFactor * PaperLayoutObj.PaperHeight);

            double quantity = Q;
            if (quantity <= 0)
            {
                return doc;
            }

            double stickersPerRow = Math.Floor(calculateNoOfColumnInAPage(mmFactor * PaperLayoutObj.PaperWidth, mmFactor * PaperLayoutObj.LeftMargin, mmFactor * PaperLayoutObj.StickerWidth, mmFactor * PaperLayoutObj.VerticalGap));
            double stickersPerColumn = Math.Floor(calculateNoRowsInAPage(mmFactor * PaperLayoutObj.PaperHeight, mmFactor * PaperLayoutObj.TopMargin, mmFactor * PaperLayoutObj.StickerHeight, mmFactor * PaperLayoutObj.HorizontalGap));
            // With 5 columns and 12 rows a page holds 60 stickers; a quantity of 130 then needs
            // Ceiling(130 / 60) = 3 pages, and the last page gets 10.
            double stickersPerPage = stickersPerRow * stickersPerColumn;
            // If the sticker does not fit on the page, stickersPerPage is 0 and no pages are
            // created.
            double pageNo = stickersPerPage > 0 ? Math.Ceiling(quantity / stickersPerPage) : 0;
            // count runs across all pages, so filling stops once quantity stickers are placed and
            // leaves the rest of the last page empty.
            int count = 0;
            // use a loop through all your pages
            for (int i = 0; i < pageNo; i++)
            {
                // create a blank page
                var page1 = new PageContent();
                var page = CreatePage();
                // Rows are the outer loop, so stickers fill left to right and then downward.
                for (int j = 0; j < stickersPerColumn; j++)
                    for (int k = 0; k < stickersPerRow; k++)
                    {
                        if (count < quantity)
                        {

                            // Every sticker shows the current barcode content. Item code,
                            // description and price are passed empty, so text fields bound to
                            // ItemName, ItemCode or Rate come out blank.
                            var c = StickerLayout(BarcodeObj.Content, "", "", "");
                            // Row j starts one sticker height plus gap below the row before it:
                            // top margin 11, height 20.8 and gap 2 put row 2 at 11 + 22.8 * 2 =
                            // 56.6 before scaling.
                            FixedPage.SetTop(c, mmFactor * PaperLayoutObj.TopMargin + (mmFactor * PaperLayoutObj.StickerHeight + mmFactor * PaperLayoutObj.HorizontalGap) * j);
                            FixedPage.SetLeft(c, mmFactor * PaperLayoutObj.LeftMargin + (mmFactor * PaperLayoutObj.StickerWidth + mmFactor * PaperLayoutObj.VerticalGap) * k);
                            page.Children.Add(c);
                            count++;
                        }
                    }
                // Measuring and arranging at paper size lays out the children before the page goes
                // into the document.
                page.Measure(new Size(mmFactor * PaperLayoutObj.PaperWidth, mmFactor * PaperLayoutObj.PaperHeight));
                page.Arrange(new Rect(new Point(), new Size(mmFactor * PaperLayoutObj.PaperWidth, mmFactor * PaperLayoutObj.PaperHeight)));
                page.UpdateLayout();
                ((System.Windows.Markup.IAddChild)page1).AddChild(page);
                doc.Pages.Add(page1);
            }

            return doc;
        }

        /// <summary>
        /// Builds one sticker as a canvas holding a bordered box of sticker size, a stack with the
        /// barcode, and each text field placed at its own X and Y. The stack adds the barcode's
        /// text below it when ReadableBarcode is 1. The barcode stack sits at a fixed top of 2
        /// scaled units and at BarcodeObj.X.
        /// </summary>
        public UserControl StickerLayout(string bcode, string icode, string desc, string price)
        {
            UserControl ctrl = new UserControl();
            Grid g = new Grid();
            Canvas sticker = new Canvas();
            Border border = new Border();
            BrushConverter converter = new BrushConverter();
            // StickerBorder is a colour string, such as a name or hex value; the as cast leaves
            // the brush null if the converter returns any other brush type.
            border.BorderBrush = converter.ConvertFromString(PaperLayoutObj.StickerBorder) as SolidColorBrush;
            border.CornerRadius = new CornerRadius(mmFactor * PaperLayoutObj.StickerCornerRadius);
            border.BorderThickness = new Thickness(1);
            border.Height = mmFactor * PaperLayoutObj.StickerHeight;
            border.Width = mmFactor * PaperLayoutObj.StickerWidth;

            sticker.Children.Add(border);
            StackPanel sp = new StackPanel();
            sp.Width = mmFactor * PaperLayoutObj.StickerWidth;
            // This overwrites the shared BarcodeObj.Content, so after a run it holds the last
            // sticker's code.
            BarcodeObj.Content = bcode;
            sp.Children.Add(new Ean128BarcodeControl
            {
                Height = mmFactor * BarcodeObj.Height,
                Barcode = BarcodeObj.Content,
                LayoutTransform = new RotateTransform(BarcodeObj.Rotation),
            });
            if (BarcodeObj.ReadableBarcode == 1)
            {
                sp.Children.Add(new TextBlock
                {
                    Text = BarcodeObj.Content,
                    FontSize = mmFactor * BarcodeObj.ReadableBarcodeSize,
                    FontWeight = BarcodeObj.ReadableBarcodeWeight,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Padding = new Thickness(0)
                });
            };
            sticker.Children.Add(sp);
            Canvas.SetTop(sp, mmFactor * 2); //static
            Canvas.SetLeft(sp, mmFactor * BarcodeObj.X);

            // Each text field shows its fixed Content unless Field is ItemName, ItemCode or Rate,
            // which take desc, icode and price; any other Field keeps Content. MaxLength sets the
            // block width here, scaled like any length.
            foreach (var item in TextFieldList)
            {
                TextBlock t = new TextBlock();
                t.Text = item.Content;
                if (item.Field == "ItemName")
                {
                    t.Text = desc;
                }
                else if (item.Field == "ItemCode")
                {
                    t.Text = icode;
                }
                else if (item.Field == "Rate")
                {
                    t.Text = price;
                }
                t.FontSize = mmFactor * item.FontSize;
                t.FontWeight = item.FontWeight;
                t.FontFamily = new FontFamily(item.FontFamily);
                t.LayoutTransform = new RotateTransform(item.Rotation);
                t.FontStyle = item.FontStyle;

                t.Width = mmFactor * item.MaxLength;
                sticker.Children.Add(t);
                Canvas.SetTop(t, mmFactor * item.Y);
                Canvas.SetLeft(t, mmFactor * item.X);
            }

            g.Children.Add(sticker);
            ctrl.Content = g;
            return ctrl;
        }

        /// <summary>
        /// Every column was saved as a string, so each value is parsed back with Convert using the
        /// current culture; only row 0 is read.
        /// </summary>
        public BarcodeField getBarcodeValueFromXml()
        {
            DataTable tbl = ds.Tables["barcode"];//It will read specific table from your xml, you can pass some other parameter in this function basis of xml structure
            BarcodeField objBarcodeObj = new BarcodeField();
            objBarcodeObj.Content = tbl.Rows[0]["Content"].ToString();
            objBarcodeObj.X = Convert.ToDouble(tbl.Rows[0]["X"]);
            objBarcodeObj.Y = Convert.ToDouble(tbl.Rows[0]["Y"]);
            objBarcodeObj.Height = Convert.ToDouble(tbl.Rows[0]["Height"]);
            objBarcodeObj.Rotation = Convert.ToDouble(tbl.Rows[0]["Rotation"]);
            objBarcodeObj.ReadableBarcode = Convert.ToByte(tbl.Rows[0]["ReadableBarcode"]);
            // Size and weight are read only when ReadableBarcode is 1; otherwise they keep the
            // values a new BarcodeField starts with.
            if (objBarcodeObj.ReadableBarcode == 1)
            {
                objBarcodeObj.ReadableBarcodeSize = Convert.ToDouble(tbl.Rows[0]["ReadableBarcodeSize"]);
                // The weight was saved by its text name, such as Bold, and FontWeightConverter
                // turns that name back into a FontWeight.
                objBarcodeObj.ReadableBarcodeWeight = (FontWeight)new System.Windows.FontWeightConverter().ConvertFromString(tbl.Rows[0]["ReadableBarcodeWeight"].ToString());
            }

            return objBarcodeObj;
        }
        public PaperLayout getLayoutValueFromXml()
        {
            DataTable tbl = ds.Tables["setup"];//It will read specific table from your xml, you can pass some other parameter in this function basis of xml structure
            PaperLayout layoutObj = new PaperLayout();
            layoutObj.PaperWidth = Convert.ToDouble(tbl.Rows[0]["PaperWidth"]);
            layoutObj.PaperHeight = Convert.ToDouble(tbl.Rows[0]["PaperHeight"]);
            layoutObj.TopMargin = Convert.ToDouble(tbl.Rows[0]["TopMargin"]);
            layoutObj.LeftMargin = Convert.ToDouble(tbl.Rows[0]["LeftMargin"]);
            layoutObj.StickerWidth = Convert.ToDouble(tbl.Rows[0]["StickerWidth"]);
            layoutObj.StickerHeight = Convert.ToDouble(tbl.Rows[0]["StickerHeight"]);
            layoutObj.HorizontalGap = Convert.ToDouble(tbl.Rows[0]["HorizontalGap"]);
            layoutObj.VerticalGap = Convert.ToDouble(tbl.Rows[0]["VerticalGap"]);
            // A direct cast works because a null border was saved as an empty string rather than
            // left out.
            layoutObj.StickerBorder = (String)tbl.Rows[0]["StickerBorder"];
            layoutObj.StickerCornerRadius = Convert.ToDouble(tbl.Rows[0]["StickerCornerRadius"]);
            layoutObj.PrinterName = tbl.Rows[0]["PrinterName"].ToString();
            layoutObj.PrintSpeed = Convert.ToDouble(tbl.Rows[0]["PrintSpeed"]);
            layoutObj.PrintDensity = tbl.Rows[0]["PrintDensity"].ToString();
            layoutObj.Sensor = tbl.Rows[0]["Sensor"].ToString();
            layoutObj.Offset = tbl.Rows[0]["Offset"].ToString();
            return layoutObj;
        }
        public ObservableCollection<TextField> getTextValueFromXml()
        {
            DataTable tbl = ds.Tables["text"]; //It will read specific table from your xml, you can pass some other parameter in this function basis of xml structure  
            // A layout saved without text fields has no "text" table in the file: it has none.
            ObservableCollection<TextField> txtList = new ObservableCollection<TextField>();
            if (tbl == null)
            {
                return txtList;
            }

            // Builds one TextField per row, in file order, which is the order in which they were
            // saved from TextFieldList.
            for (int row = 0; row < tbl.Rows.Count; row++)
            {
                var textFieldObj = new TextField();
                textFieldObj.X = Convert.ToDouble(tbl.Rows[row]["X"]);
                textFieldObj.Y = Convert.ToDouble(tbl.Rows[row]["Y"]);
                textFieldObj.Rotation = Convert.ToDouble(tbl.Rows[row]["Rotation"]);
                textFieldObj.FontSize = Convert.ToDouble(tbl.Rows[row]["FontSize"]);
                textFieldObj.MaxLength = Convert.ToInt32(tbl.Rows[row]["MaxLength"]);
                textFieldObj.FontFamily = tbl.Rows[row]["FontFamily"].ToString();
                textFieldObj.Content = tbl.Rows[row]["Content"].ToString();
                textFieldObj.Field = tbl.Rows[row]["Field"].ToString();
                // Style and weight come back from their saved text names, and IsVariable parses
                // the saved True or False.
                textFieldObj.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromString(tbl.Rows[row]["FontStyle"].ToString());
                textFieldObj.FontWeight = (FontWeight)new System.Windows.FontWeightConverter().ConvertFromString(tbl.Rows[row]["FontWeight"].ToString());
                textFieldObj.IsVariable = Convert.ToBoolean(tbl.Rows[row]["IsVariable"]);
                txtList.Add(textFieldObj);
            }
            return txtList;
        }

        /// <summary>
        /// Columns come from the properties of TextFieldObj's type, and every item fills them by
        /// name, so each item must be of that type or a property without a column throws. With no
        /// items the table has columns but no rows.
        /// </summary>
        private DataTable collectionToDataTable(string tableName)
        {
            DataTable dt = new DataTable();
            dt.TableName = tableName;

            //Get all the properties
            System.Reflection.PropertyInfo[] Props = TextFieldObj.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo prop in Props)
            {
                //Setting column names as Property names
                dt.Columns.Add(prop.Name);
            }
            foreach (var item in TextFieldList)
            {
                // An empty or null Field is set to an empty string on the item in TextFieldList
                // itself, so the saved Field column holds a value the loader can read.
                if (String.IsNullOrEmpty(item.Field))
                {
                    item.Field = "";
                }
                System.Reflection.PropertyInfo[] p = item.GetType().GetProperties();

                DataRow dr1 = dt.NewRow();
                foreach (System.Reflection.PropertyInfo pr in p)
                {
                    //inserting property values to datatable rows
                    dr1[pr.Name] = pr.GetValue(item, null);
                }
                dt.Rows.Add(dr1);
            }
            return dt;
        }
        /// <summary>
        /// Builds a one-row table that holds every public property of obj, with all columns typed
        /// as string. A null value is stored as an empty string: the XML would leave its column
        /// out, and the getters could not read it back.
        /// </summary>
        private DataTable ObjectToDataTable(object obj, string tableName)
        {
            DataTable dt = new DataTable();
            dt.TableName = tableName;
            //Get all the properties
            System.Reflection.PropertyInfo[] Props = obj.GetType().GetProperties();
            DataRow dr1 = dt.NewRow();
            foreach (System.Reflection.PropertyInfo prop in Props)
            {
                //Setting column names as Property names
                dt.Columns.Add(prop.Name);
                dr1[prop.Name] = prop.GetValue(obj, null) ?? "";
            }
            dt.Rows.Add(dr1);
            return dt;
        }
    }
}
