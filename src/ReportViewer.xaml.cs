/*
 * Holds the code-behind for a report viewer control, plus shared print helpers. The control's
 * buttons forward the grid named Report to commands on a ReportSelectionViewModel taken from
 * DataContext, and refresh clears the grid's stacked headers and summary rows before reloading.
 * ReportFields exposes static report header values, reading company and user details from
 * GlobalClass on each access, and converts a sequence into a DataSet by reflection.
 * HeaderFooterList builds default header lines from the company record, and CustomPrintManager
 * applies the static PrintPreviewFontSetting values to each printed cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;

namespace POS
{
    public partial class ReportViewer : UserControl
    {
        public ReportViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a ReportSelectionViewModel; otherwise the as-cast gives null and the
        /// call throws a NullReferenceException.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ReportSelectionViewModel).FormatCommand.Execute(Report);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            (DataContext as ReportSelectionViewModel).PrintPreviewCommand.Execute(Report);
        }

        /// <summary>
        /// Every column the grid generates on its own starts hidden.
        /// </summary>
        private void Report_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            e.Column.IsHidden = true;
        }

        /// <summary>
        /// Stacked header rows and both kinds of summary rows are removed first, so the reload
        /// starts from a grid without the previous ones; the control itself is the command
        /// parameter.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            Report.StackedHeaderRows.Clear();
            Report.TableSummaryRows.Clear();
            Report.GroupSummaryRows.Clear();
            (DataContext as ReportSelectionViewModel).LoadDataCommand.Execute(this);
        }
    }

    /// <summary>
    /// Static report header fields; the company and user properties read GlobalClass at each access
    /// rather than storing a copy.
    /// </summary>
    public static class ReportFields
    {
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        public static string CName
        {
            get { return GlobalClass.company.NAME; }
        }

        public static string CAddress
        {
            get { return GlobalClass.company.ADDRESS; }
        }

        public static string User
        {
            get { return GlobalClass.CurUser.UNAME; }
        }

        public static bool CNameVisible { get; set; }

        public static string ReportName { get; set; }

        public static string FromDate { get; set; }
        public static string ToDate { get; set; }

        public static string ReportConditions { get; set; }


        public static ObservableCollection<HeaderFooterTextSetting> HeaderCentralPart { get; set; }

        public static ObservableCollection<HeaderFooterTextSetting> HeaderLeftPart { get; set; }

        public static ObservableCollection<HeaderFooterTextSetting> HeaderRightPart { get; set; }

        public static ObservableCollection<HeaderFooterTextSetting> FooterCentralPart { get; set; }

        public static ObservableCollection<HeaderFooterTextSetting> FooterLeftPart { get; set; }

        public static ObservableCollection<HeaderFooterTextSetting> FooterRightPart { get; set; }


        private static void OnStaticPropertyChanged(string propertyName)
        {
            if (StaticPropertyChanged != null)
            {
                StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// An extension method on any sequence. It throws ArgumentNullException for a null source
        /// or a null or empty name, and otherwise returns a DataSet holding one table with the same
        /// name. For example, two ReportFormat items with name "Cols" give DataSet "Cols" with
        /// table "Cols", one column per public property and two rows.
        /// </summary>
        public static DataSet ConvertToDataSet<T>(this IEnumerable<T> source, string name)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source ");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            return new DataSet(name) { Tables = { NewTable(name, source) } };

        }

        /// <summary>
        /// Builds only the schema, one column per property in the order given, and adds no rows.
        /// </summary>
        private static DataTable Table<T>(string name, IEnumerable<T> list, System.Reflection.PropertyInfo[] pi)
        {
            var tbl = new DataTable(name);
            foreach (var prop in pi)
            {
                // Column types are the property types; a nullable value type uses its underlying type.
                tbl.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            return tbl;
        }

        /// <summary>
        /// Properties come from the static type T, not from each item's runtime type, and items
        /// become rows in enumeration order.
        /// </summary>
        private static DataTable NewTable<T>(string name, IEnumerable<T> list)
        {
            var propertyInfo = typeof(T).GetProperties();
            var table = Table(name, list, propertyInfo);
            var itemTypeEnumerator = list.GetEnumerator();


            while (itemTypeEnumerator.MoveNext())
            {
                table.Rows.Add(CreateRow(table.NewRow(), itemTypeEnumerator.Current, propertyInfo));
            }
            return table;
        }

        /// <summary>
        /// Fills the new row passed in and returns it, so the caller can add it to the table
        /// directly.
        /// </summary>
        private static DataRow CreateRow<T>(DataRow row, T listItem, System.Reflection.PropertyInfo[] pi)
        {

            foreach (var prop in pi)
            {
                // Property values are copied by name into the row; a null value is stored as
                // DBNull.
                row[prop.Name.ToString()] = prop.GetValue(listItem, null) ?? DBNull.Value;
            }
            return row;
        }



    }



    /// <summary>
    /// One line of header or footer text with its font; a new instance starts at Normal style and
    /// weight, size 12, Segoe UI.
    /// </summary>
    public class HeaderFooterTextSetting
    {
        public string Text { get; set; }
        public string FontStyle { get; set; }


        public string FontWeight { get; set; }

        public string Font { get; set; }
        public double FontSize { get; set; }

        public HeaderFooterTextSetting()
        {
            FontStyle = "Normal";
            FontWeight = "Normal";
            FontSize = 12;
            Font = "Segoe UI";
        }
    }

    /// <summary>
    /// A grid print manager that restyles the text of every printed cell from the shared
    /// PrintPreviewFontSetting values.
    /// </summary>
    public class CustomPrintManager : GridPrintManager
    {
        public CustomPrintManager(SfDataGrid grid) : base(grid)
        {
        }

        /// <summary>
        /// Starts from the base formatted text and then changes only its font. The size is fixed at
        /// 10, group caption and group summary rows are forced bold, and other rows take the shared
        /// weight.
        /// </summary>
        protected override FormattedText GetFormattedText(RowInfo rowInfo, CellInfo cellInfo, string cellValue)
        {
            var text = base.GetFormattedText(rowInfo, cellInfo, cellValue);


            text.SetFontStyle(PrintPreviewFontSetting.FontStyle);
            text.SetFontSize(10);
            if (rowInfo.RowType == RowType.GroupCaptionRow || rowInfo.RowType == RowType.GroupSummaryRow)
            {
                text.SetFontWeight(FontWeights.Bold);
            }
            else
            {
                text.SetFontWeight(PrintPreviewFontSetting.FontWeight);
            }
            text.SetFontFamily(PrintPreviewFontSetting.FontFamily);


            return text;
        }

    }


    /// <summary>
    /// Header and footer text lines in six regions, with change notification when a whole region is
    /// replaced.
    /// </summary>
    public class HeaderFooterList : BaseViewModel
    {
        private ObservableCollection<HeaderFooterTextSetting> _HeaderCentralPart;
        public ObservableCollection<HeaderFooterTextSetting> HeaderCentralPart
        {
            get { return _HeaderCentralPart; }
            set { _HeaderCentralPart = value; OnPropertyChanged("HeaderCentralPart"); }
        }

        private ObservableCollection<HeaderFooterTextSetting> _HeaderLeftPart;
        public ObservableCollection<HeaderFooterTextSetting> HeaderLeftPart
        {
            get { return _HeaderLeftPart; }
            set { _HeaderLeftPart = value; OnPropertyChanged("HeaderLeftPart"); }
        }

        private ObservableCollection<HeaderFooterTextSetting> _HeaderRightPart;
        public ObservableCollection<HeaderFooterTextSetting> HeaderRightPart
        {
            get { return _HeaderRightPart; }
            set { _HeaderRightPart = value; OnPropertyChanged("HeaderRightPart"); }
        }



        private ObservableCollection<HeaderFooterTextSetting> _FooterCentralPart;
        public ObservableCollection<HeaderFooterTextSetting> FooterCentralPart
        {
            get { return _FooterCentralPart; }
            set { _FooterCentralPart = value; OnPropertyChanged("FooterCentralPart"); }
        }

        private ObservableCollection<HeaderFooterTextSetting> _FooterLeftPart;
        public ObservableCollection<HeaderFooterTextSetting> FooterLeftPart
        {
            get { return _FooterLeftPart; }
            set { _FooterLeftPart = value; OnPropertyChanged("FooterLeftPart"); }
        }

        private ObservableCollection<HeaderFooterTextSetting> _FooterRightPart;
        public ObservableCollection<HeaderFooterTextSetting> FooterRightPart
        {
            get { return _FooterRightPart; }
            set { _FooterRightPart = value; OnPropertyChanged("FooterRightPart"); }
        }


        /// <summary>
        /// Only the central header starts filled, with the company name at size 25 and the address
        /// and VAT line at size 18, all bold; the other five regions start empty.
        /// </summary>
        public HeaderFooterList()
        {
            HeaderCentralPart = new ObservableCollection<HeaderFooterTextSetting>();
            HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = GlobalClass.company.NAME, FontSize = 25, FontWeight = "Bold" });
            HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = GlobalClass.company.ADDRESS, FontSize = 18, FontWeight = "Bold" });
            HeaderCentralPart.Add(new HeaderFooterTextSetting() { Text = "VAT No : " + GlobalClass.company.VAT, FontSize = 18, FontWeight = "Bold" });

            HeaderLeftPart = new ObservableCollection<HeaderFooterTextSetting>();

            HeaderRightPart = new ObservableCollection<HeaderFooterTextSetting>();

            FooterRightPart = new ObservableCollection<HeaderFooterTextSetting>();
            FooterLeftPart = new ObservableCollection<HeaderFooterTextSetting>();
            FooterCentralPart = new ObservableCollection<HeaderFooterTextSetting>();

        }



    }



    /// <summary>
    /// Process-wide font values for print preview; any change to them affects every
    /// CustomPrintManager that formats text afterwards.
    /// </summary>
    public class PrintPreviewFontSetting
    {
        private static double _FontSize = 11;
        public static FontStyle _FontStyle = FontStyles.Normal;
        public static FontWeight _FontWeight = FontWeights.Normal;
        /// <summary>
        /// The family is parsed from its name through FontFamilyConverter when the class
        /// initialises.
        /// </summary>
        public static FontFamily _FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString("Segoe UI");

        public static double FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }


        public static FontStyle FontStyle
        {
            get { return _FontStyle; }
            set { _FontStyle = value; }
        }

        public static FontWeight FontWeight
        {
            get { return _FontWeight; }
            set { _FontWeight = value; }
        }

        public static FontFamily FontFamily
        {
            get { return _FontFamily; }
            set { _FontFamily = value; }
        }




    }
}
