/*
 * Builds a list of menu items to export and hands the checked ones to a SQL Server stored
 * procedure as XML. The list can be filled by date range, by bill number or by group, or one item
 * at a time. The constructor loads the picker sources from the menuitem and rmd_trnmain tables, so
 * a database connection is needed as soon as the view model is created. Each Run command replaces
 * ItemExportList with fresh query results, all marked checked, while the add and double-click
 * commands move single items between SelectedItem and that list. The export command reads MenuName
 * to pick both the XML layout and the procedure, then clears the list on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ImsPosLibrary.Helpers;
using System.Data.SqlClient;
using ImsPosLibraryCore.Models;
using System.Xml;
using ImsPosLibraryCore.Helper;
using System.Windows;
using Dapper;

namespace POS.ViewModel
{
   /// <summary>
   /// Holds the file target, the filter selections and the export list. The collections are
   /// replaced rather than cleared, so bindings learn of each change through OnPropertyChanged.
   /// </summary>
   public class DataImportExportViewModel:BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Folder path. The export joins it to FileName with a backslash, so a trailing backslash
        /// here gives a doubled separator.
        /// </summary>
        private string _FileLocation;
        public string FileLocation
        {
            get { return _FileLocation; }
            set { _FileLocation = value; OnPropertyChanged("FileLocation"); }
        }
        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; OnPropertyChanged("FileName"); }
        }
        /// <summary>
        /// The constructor sets both dates to today. They bound EDATE inclusively through SQL
        /// BETWEEN in the date-wise run.
        /// </summary>
        private DateTime _ItemExportFromDate;
        public DateTime ItemExportFromDate
        {
            get { return _ItemExportFromDate; }
            set { _ItemExportFromDate = value; OnPropertyChanged("ItemExportFromDate"); }
        }
        private DateTime _ItemExportToDate;
        public DateTime ItemExportToDate
        {
            get { return _ItemExportToDate; }
            set { _ItemExportToDate = value; OnPropertyChanged("ItemExportToDate"); }
        }
        private Item _SelectedItem;
        public Item SelectedItem
        {
            get { return _SelectedItem; }
            set { _SelectedItem = value; OnPropertyChanged("SelectedItem"); }
        }
        /// <summary>
        /// Voucher number chosen from PurchaseOrSalesBillList. While it is null, the bill-wise run
        /// does nothing.
        /// </summary>
        private string _SelectedSalesOrPuschaseBillNo;
        public string SelectedSalesOrPuschaseBillNo
        {
            get { return _SelectedSalesOrPuschaseBillNo; }
            set { _SelectedSalesOrPuschaseBillNo = value; OnPropertyChanged("SelectedSalesOrPuschaseBillNo"); }
        }
        /// <summary>
        /// Compared directly with menuitem.MGROUP in the group-wise query; while it is null, that
        /// run does nothing.
        /// </summary>
        private string _SelectedGroupItem;
        public string SelectedGroupItem
        {
            get { return _SelectedGroupItem; }
            set { _SelectedGroupItem = value; OnPropertyChanged("SelectedGroupItem"); }
        }
        /// <summary>
        /// Row chosen in the export grid, which the double-click command moves back into
        /// SelectedItem.
        /// </summary>
        private Item _SelectedItemExportListRow;
        public Item SelectedItemExportListRow
        {
            get { return _SelectedItemExportListRow; }
            set { _SelectedItemExportListRow = value; OnPropertyChanged("SelectedItemExportListRow"); }
        }
        #endregion

        #region ObservableCollection
        private ObservableCollection<Item> _ItemList;
        public ObservableCollection<Item> ItemList
        {
            get { return _ItemList; }
            set { _ItemList = value; OnPropertyChanged("ItemList"); }
        }
        /// <summary>
        /// Distinct voucher numbers starting with PI or SI, loaded once in the constructor.
        /// </summary>
        private ObservableCollection<string> _PurchaseOrSalesBillList;
        public ObservableCollection<string> PurchaseOrSalesBillList
        {
            get { return _PurchaseOrSalesBillList; }
            set { _PurchaseOrSalesBillList = value; OnPropertyChanged("PurchaseOrSalesBillList"); }
        }

        private ObservableCollection<Item> _GroupItemList;
        public ObservableCollection<Item> GroupItemList
        {
            get { return _GroupItemList; }
            set { _GroupItemList = value; OnPropertyChanged("GroupItemList"); }
        }
        /// <summary>
        /// Rows to export. Only items with IsCheckItem true reach the XML, so an unchecked row
        /// stays listed but is left out.
        /// </summary>
        private ObservableCollection<Item> _ItemExportList;
        public ObservableCollection<Item> ItemExportList
        {
            get { return _ItemExportList; }
            set { _ItemExportList = value; OnPropertyChanged("ItemExportList"); }
        }

        #endregion

        #region RelayCommand
        public RelayCommand AddItemCommand { get; set; }
        public RelayCommand RunDateWiseCommand { get; set; }
        public RelayCommand RunSalesOrPurchaseBillWiseCommand { get; set; }
        public RelayCommand RunGroupNameWiseCommand { get; set; }
        public RelayCommand DataGridDoubleClickCommand { get; set; }
        public RelayCommand ExportItemCommand { get; set; }
        #endregion

        /// <summary>
        /// ComboBoxList runs first and opens a database connection. Any failure there is not caught
        /// here and leaves the constructor as an exception.
        /// </summary>
        public DataImportExportViewModel()
        {
            ComboBoxList();
            // The chained assignment sets both dates to today's midnight.
            ItemExportFromDate = ItemExportToDate = DateTime.Today;
            ItemExportList = new ObservableCollection<Item>();
            AddItemCommand = new RelayCommand(ExecuteAddItemCommand);
            RunDateWiseCommand = new RelayCommand(ExecuteRunDateWiseCommand);
            RunSalesOrPurchaseBillWiseCommand = new RelayCommand(ExecuteRunSalesOrPurchaseBillWiseCommand);
            RunGroupNameWiseCommand = new RelayCommand(ExecuteRunGroupNameWiseCommand);
            DataGridDoubleClickCommand = new RelayCommand(ExecuteDataGridDoubleClickCommand);
            ExportItemCommand = new RelayCommand(ExecuteExportItemCommand);
        }

        /// <summary>
        /// Builds an XML document from the checked rows, then passes it, the target path and login
        /// details taken from the connection string to a stored procedure chosen by MenuName.
        /// </summary>
        private void ExecuteExportItemCommand(object obj)
        {
            try
            {
                // When the folder, the name or the list is empty, nothing happens and no message
                // is shown.
                if (!string.IsNullOrEmpty(FileLocation) && !string.IsNullOrEmpty(FileName) && ItemExportList.Count > 0)
                {
                    // For example, folder C:\Exports and name items give C:\Exports\items.xml.
                    // This path is sent to the procedure as a parameter.
                    string file = FileLocation + "\\" + FileName + ".xml";
                    XmlDocument xmlDocument = new XmlDocument();
                    XmlNode rootNode = xmlDocument.CreateElement("ROOT");
                    XmlNode childNode;
                    XmlNode grandChildNode;

                    // Barcode layout: one BARCODE element per checked item, holding BCODE and
                    // MCODE children, e.g.
                    // <ROOT><BARCODE><BCODE>..</BCODE><MCODE>..</MCODE></BARCODE></ROOT>.
                    if (MenuName == "Barcode Export")
                    {
                        foreach (Item item in ItemExportList)
                        {
                            if (item.IsCheckItem == true)
                            {
                                childNode = xmlDocument.CreateElement("BARCODE");
                                rootNode.AppendChild(childNode);

                                grandChildNode = xmlDocument.CreateElement("BCODE");
                                childNode.AppendChild(grandChildNode);
                                grandChildNode.InnerText = item.BARCODE;


                                grandChildNode = xmlDocument.CreateElement("MCODE");
                                childNode.AppendChild(grandChildNode);
                                grandChildNode.InnerText = item.MCODE;
                            }
                        }
                    }
                    else if (MenuName == "ItemList Export")
                    {
                        // The item-list layout carries only MCODE inside each ITEMS element.
                        foreach (Item item in ItemExportList)
                        {
                            if (item.IsCheckItem == true)
                            {
                                childNode = xmlDocument.CreateElement("ITEMS");
                                rootNode.AppendChild(childNode);

                                grandChildNode = xmlDocument.CreateElement("MCODE");
                                childNode.AppendChild(grandChildNode);
                                grandChildNode.InnerText = item.MCODE;
                            }
                        }
                    }

                    // The root is attached after filling. If no item is checked, an empty ROOT is
                    // still sent.
                    xmlDocument.AppendChild(rootNode);

                    using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        // The builder parses the same connection string to supply UserID and
                        // Password as procedure parameters.
                        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(GlobalClass.DataConnectionString);
                        con.Open();
                        using (SqlCommand cmd = con.CreateCommand())
                        {
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;

                            // Uses the same MenuName test as the XML layout. With any other
                            // MenuName, CommandText stays empty, so ExecuteNonQuery throws and the
                            // catch reports it.
                            if (MenuName == "Barcode Export")
                            {
                                cmd.CommandText = "sp_ExportBarcodeInXml";
                            }
                            else if (MenuName == "ItemList Export")
                            {
                                cmd.CommandText = "sp_ExportItemInXml";
                            }
                            // The XML goes as text alongside the file path and the server and
                            // database names read from the open connection.
                            cmd.Parameters.Add("@XmlData", System.Data.SqlDbType.Xml).Value = xmlDocument.InnerXml;
                            cmd.Parameters.Add("@Filename", System.Data.SqlDbType.VarChar, 200).Value = file;
                            cmd.Parameters.Add("@Database", System.Data.SqlDbType.VarChar, 100).Value = con.Database;
                            cmd.Parameters.Add("@Server", System.Data.SqlDbType.VarChar, 100).Value = con.DataSource;
                            cmd.Parameters.Add("@User", System.Data.SqlDbType.VarChar, 20).Value = builder.UserID;
                            cmd.Parameters.Add("@Password", System.Data.SqlDbType.VarChar, 30).Value = (string)builder.Password;
                            cmd.ExecuteNonQuery();
                        }
                        // After success, the picker and the list are reset so the next export
                        // starts empty.
                        MessageBox.Show("Export Successfull...");
                        SelectedItem = null;
                        ItemExportList = new ObservableCollection<Item>();
                    }
                }
            }
            catch (Exception ex)
            {
                // GetBaseException surfaces the innermost cause, such as the SQL error behind a
                // wrapping exception.
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Marks the picked item checked so the export includes it, then clears the picker for the
        /// next pick. Adding the same item twice lists it twice and writes it twice.
        /// </summary>
        private void ExecuteAddItemCommand(object obj)
        {
            if (SelectedItem != null && ItemExportList != null)
            {
                SelectedItem.IsCheckItem = true;
                ItemExportList.Add(SelectedItem);
                SelectedItem = null; 
            }
        }

        /// <summary>
        /// Replaces the list with items whose EDATE lies between the two dates inclusive. Query
        /// errors are shown in a message box.
        /// </summary>
        private void ExecuteRunDateWiseCommand(object obj)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    ItemExportList = new ObservableCollection<Item>(con.Query<Item>("select MCODE,MENUCODE,DESCA,BARCODE from menuitem where EDATE between @ItemExportFromDate and @ItemExportToDate Order by DESCA", new { ItemExportFromDate= ItemExportFromDate,ItemExportToDate= ItemExportToDate}));

                    // Every result is checked, so the whole result is exported unless the user
                    // unchecks rows.
                    foreach (Item item in ItemExportList)
                    {
                        item.IsCheckItem = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Loads the items that appear in the product lines of the chosen voucher, found by joining
        /// rmd_trnprod to rmd_trnmain on VCHRNO.
        /// </summary>
        private void ExecuteRunSalesOrPurchaseBillWiseCommand(object obj)
        {

            if (SelectedSalesOrPuschaseBillNo != null)
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    ItemExportList = new ObservableCollection<Item>(con.Query<Item>("select MCODE,MENUCODE,DESCA,BARCODE from menuitem where mcode in(select MCODE from rmd_trnprod tp inner join rmd_trnmain tm on tm.VCHRNO=tp.VCHRNO where tm.VCHRNO = @SelectedSalesOrPuschaseBillNo) Order by DESCA", new { SelectedSalesOrPuschaseBillNo = SelectedSalesOrPuschaseBillNo }));
                    foreach (Item item in ItemExportList)
                    {
                        item.IsCheckItem = true;
                    }
                }
            }
        }

        /// <summary>
        /// Loads every item whose MGROUP equals the selected group value, ordered by description.
        /// </summary>
        private void ExecuteRunGroupNameWiseCommand(object obj)
        {
            if (SelectedGroupItem != null)
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    con.Open();
                    ItemExportList = new ObservableCollection<Item>(con.Query<Item>("select MCODE,MENUCODE,DESCA,BARCODE from menuitem where MGROUP = @SelectedGroupItem Order by DESCA", new { SelectedGroupItem = SelectedGroupItem }));
                    foreach (Item item in ItemExportList)
                    {
                        item.IsCheckItem = true;
                    }
                }
            }
        }
        /// <summary>
        /// Takes the double-clicked row out of the export list and puts it in SelectedItem, so the
        /// add command can put it back checked.
        /// </summary>
        private void ExecuteDataGridDoubleClickCommand(object obj)
        {
            if (SelectedItemExportListRow != null)
            {
                SelectedItem = SelectedItemExportListRow;
                ItemExportList.Remove(SelectedItemExportListRow);
            }
        }
        /// <summary>
        /// Fills the three picker sources over one connection: TYPE 'A' rows as items, TYPE 'G'
        /// rows as groups, and voucher numbers prefixed PI or SI.
        /// </summary>
        private void ComboBoxList()
        {
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                con.Open();
                ItemList = new ObservableCollection<Item>(con.Query<Item>("select MCODE,MENUCODE,DESCA,BARCODE from menuitem where TYPE='A' Order by DESCA"));
                PurchaseOrSalesBillList = new ObservableCollection<string>(con.Query<string>("select distinct VCHRNO from rmd_trnmain where VCHRNO like 'PI%' OR VCHRNO LIKE 'SI%' Order by VCHRNO"));
                GroupItemList = new ObservableCollection<Item>(con.Query<Item>("select MCODE,MENUCODE,DESCA,BARCODE from menuitem where TYPE='G' Order by DESCA"));
            }
        }
    }
}
