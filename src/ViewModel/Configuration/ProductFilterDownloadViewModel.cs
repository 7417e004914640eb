/*
 * Backs a filter dialog that builds the SQL text for listing active menu items, optionally with
 * their barcodes. The constructor wires the download command, keeps the owning window and fills
 * the group, category and product-type lists, while the user's choices sit in MGROUP, MENUCAT and
 * PTYPEID. Running the command picks one of two query texts by CheckBarcodeWiseStock, stores it in
 * GetQueryForProduct and sets the window's DialogResult to true, which closes a window opened with
 * ShowDialog.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Models;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    public class ProductFilterDownloadViewModel : BaseViewModel
    {
        /// <summary>
        /// Owning dialog, closed by setting its DialogResult when the query is built.
        /// </summary>
        Window w;

        #region Fields
        private bool _CheckBarcodeWiseStock;
        public bool CheckBarcodeWiseStock
        {
            get { return _CheckBarcodeWiseStock; }
            set { _CheckBarcodeWiseStock = value; OnPropertyChanged("CheckBarcodeWiseStock"); }
        }


        private string _GetQueryForProduct;
        public string GetQueryForProduct
        {
            get { return _GetQueryForProduct; }
            set { _GetQueryForProduct = value; OnPropertyChanged("GetQueryForProduct"); }
        }

        #endregion


        #region Command
        public RelayCommand DownloadFilteredProductCommand { get; set; }
        #endregion

        #region Constructor 
        public ProductFilterDownloadViewModel(Window w)
        {
            try
            {
                DownloadFilteredProductCommand = new RelayCommand(DownloadFilteredProduct);
                this.w = w;
                // Groups and product types are copied from StaticCollection, and categories are
                // read from the database. An error shows a message, and the lists that had not
                // been filled yet stay null.
                GroupList = StaticCollection.MGroupList.ToObservableCollection();
                GetItemCategoryList();
                PTypeList = StaticCollection.PTypeList.ToObservableCollection();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        #endregion

        #region Command Methods

        #region DownloadFilteredProduct
        private void DownloadFilteredProduct(object obj)
        {
            try
            {
                // The query text names the parameters @MGROUP, @MENUCAT and @PTYPE. With
                // isnull(@X,'%'), a null parameter becomes a LIKE '%' that matches any value.
                if (CheckBarcodeWiseStock==false)
                {
                    // Quantity and BARCODE are returned as empty strings, so both query texts
                    // yield the same column names.
                    GetQueryForProduct = "Select isnull(MENUCODE, '') MENUCODE , isnull(DESCA, '') DESCA , isnull(BASEUNIT, '')BASEUNIT, '' Quantity,''BARCODE from menuitem WHERE TYPE = 'A' AND PARENT like isnull(@MGROUP,'%') AND mcat like isnull(@MENUCAT,'%')  And ptype like isnull(@PTYPE, '%')";
                }
                else
                {
                    // The left join gives one row per barcode, so an item with two barcodes
                    // appears twice, and an item with none gets BARCODE ''.
                    GetQueryForProduct = "SELECT isnull(M.MENUCODE, '') MENUCODE, isnull(M.DESCA, '')DESCA, isnull(M.BASEUNIT, '') BASEUNIT, isnull(B.BCODE, '') BARCODE, '' Quantity FROM menuitem M left join barcode B on M.MCODE = B.MCODE WHERE M.TYPE = 'A' AND M.parent like isnull(@MGROUP,'%') AND M.mcat like isnull(@MENUCAT,'%') And M.ptype like isnull(@PTYPE, '%')";
                }
                // The dialog closes only when a query text has been set; an exception keeps it
                // open.
                w.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Group
        private ObservableCollection<TMenuitem> _GroupList;
        public ObservableCollection<TMenuitem> GroupList
        {
            get { return _GroupList; }
            set { _GroupList = value; OnPropertyChanged("GroupList"); }
        }
        #endregion

        #region Category
        private ObservableCollection<ItemCategory> _CategoryList;
        public ObservableCollection<ItemCategory> CategoryList
        {
            get { return _CategoryList; }
            set { _CategoryList = value; OnPropertyChanged("CategoryList"); }
        }

        private void GetItemCategoryList()
        {
            // Categories are read through ConnectionDbInfo.SaConnectionString and sorted by name.
            using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.SaConnectionString))
            {
                CategoryList = conn.Query<ItemCategory>("SELECT MENUCAT FROM MCAT ORDER BY MENUCAT").ToObservableCollection();
            }
        }
        #endregion

        #region PType
        private ObservableCollection<ProductType> _PTypeList;
        public ObservableCollection<ProductType> PTypeList
        {
            get { return _PTypeList; }
            set { _PTypeList = value; OnPropertyChanged("PTypeList"); }
        }
        #endregion


        #region MGROUP
        private string _MGROUP;
        public string MGROUP
        {
            get { return _MGROUP; }
            set { _MGROUP = value; OnPropertyChanged("MGROUP"); }
        }

        #endregion

        #region MENUCAT
        private string _MENUCAT;
        public string MENUCAT
        {
            get { return _MENUCAT; }
            set { _MENUCAT = value; OnPropertyChanged("MENUCAT"); }
        }

        #endregion

        #region PTYPEID
        public string _PTYPEID;
        public string PTYPEID
        {
            get { return _PTYPEID; }
            set { _PTYPEID = value; OnPropertyChanged("PTYPEID"); }
        }
        #endregion


        #endregion
    }
}
