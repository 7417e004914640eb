/*
 * Backs an item lookup: construction loads active type 'A' menu items into MenuList, and the two
 * commands share the MCODE property. The barcode command resolves a barcode string to an item and
 * stores its MCODE. The search command then asks for quantities per location and warehouse for
 * that MCODE in the current fiscal year. A null MCODE is passed to the procedure unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.ViewModel
{

    public class ItemSearchViewModel : BaseViewModel
    {
        private ObservableCollection<TMenuitem> _MenuList;
        private string _MCODE;
        private List<dynamic> _Result;

        public ObservableCollection<TMenuitem> MenuList
        {
            get { return _MenuList; }
            set { _MenuList = value; OnPropertyChanged("MenuList"); }
        }

        public string MCODE
        {
            get { return _MCODE; }
            set { _MCODE = value; OnPropertyChanged("MCODE"); }
        }

        public List<dynamic> Result
        {
            get { return _Result; }
            set { _Result = value; OnPropertyChanged("Result"); }
        }
        
        public RelayCommand SearchCommand { get;  set; }
        public RelayCommand GetItemFromBarcodeCommand { get; set; }

        public ItemSearchViewModel()
        {
            // This query runs synchronously, so constructing the view model waits until the menu
            // list has loaded.
            GetLists();
            SearchCommand = new RelayCommand(SearchExecute);
            GetItemFromBarcodeCommand = new RelayCommand(GetItemFromBarcode);
        }

        private async void SearchExecute(object obj)
        {
            try
            {
                // Parameters are passed by name, so these keys must match the procedure's
                // parameters; a null CurFiscalYear throws here, and the catch below shows the
                // message.
                var param = new DynamicParameters(new Dictionary<string, object> { ["@MCODE"] = MCODE, ["@PhiscalID"] = GlobalClass.CurFiscalYear.PhiscalID });
                using (IDbConnection cn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // The projection renames LOCATIONS and WAREHOUSE to Locations and Warehouse,
                    // so bindings on Result must use these names.
                    Result = (from r in cn.Query<dynamic>("RSP_ITEMSEARCH",
                        param: param, commandTimeout: 1000, commandType: CommandType.StoredProcedure).ToList()
                                   select new { Locations=r.LOCATIONS,Warehouse=r.WAREHOUSE,Qty=r.Qty}).ToList<dynamic>();
                }
             }
           catch (Exception ex){MessageBox.Show(ex.GetBaseException().Message,GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Hand);}
        }

        private void GetLists()
        {
            using (IDbConnection cn = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                // The aliases UNIT and RATE let Dapper map BASEUNIT and RATE_A onto TMenuitem by
                // column name.
                MenuList = new ObservableCollection<TMenuitem>(cn.Query<TMenuitem>("SELECT MENUCODE, MCODE, DESCA, DESCB, BARCODE, BASEUNIT UNIT, PRATE_A, RATE_A RATE FROM MENUITEM WHERE " +
                                                                                   " TYPE='A' AND IsActive = 1 ORDER BY DESCA"));
            }
        }

        private void GetItemFromBarcode(object obj)
        {
            if (obj != null)
            {
                // Only the first match is used, and the cast requires the command parameter to be
                // a string.
                var res = GlobalClass.GetItemsFromBarcode((string) obj).FirstOrDefault();
                // When nothing matches, MCODE keeps its previous value.
                if (res != null)
                {
                   MCODE = res.MCODE;
                }
            }
        }
    }
}
