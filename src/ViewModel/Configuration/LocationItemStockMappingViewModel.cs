/*
 * Lets the user pick a warehouse, then one of its shelf locations, and edit which menu items are
 * mapped to that location in TBL_ITEM_LOCATIONS. Choosing a warehouse reloads Locations and clears
 * LocationItems, and choosing a location reloads LocationItems from the database. AddItemCommand
 * and RemoveCommand change only that in-memory list. SaveItemLocationCommand replaces the
 * location's rows in one transaction and then reloads AllLocationItems, which holds the mappings
 * of every location. The classes after the view model are change-notifying row models filled by
 * Dapper.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace POS.ViewModel.Configuration
{
    /// <summary>
    /// The data-loading helpers show any database error in a message box and return null instead of
    /// throwing.
    /// </summary>
    class LocationItemStockMappingViewModel : BaseViewModel
    {
        #region private member
        private TMenuitem _selectedProduct;
        private TWarehouse _selectedWarehouse;
        private Location _selectedLocation;
        private ObservableCollection<MiniProductForMapping> _LocationItems;
        private ObservableCollection<MiniProductForMapping> _AllLocationItems;
        private ObservableCollection<Location> _Locations;
        #endregion
        #region public Properties
        public TMenuitem selectedProduct
        {
            get
            {
                return _selectedProduct;
            }

            set
            {
                _selectedProduct = value;
                OnPropertyChanged("selectedProduct");
            }
        }

        public TWarehouse selectedWarehouse
        {
            get
            {
                return _selectedWarehouse;
            }

            set
            {
                _selectedWarehouse = value;
                OnPropertyChanged("selectedWarehouse");

                if (selectedWarehouse != null)
                {
                    // Only locations of this warehouse with Type 'Shelf' are offered. The item
                    // list is cleared, but selectedLocation keeps its old value until the user
                    // picks again.
                    Locations = new ObservableCollection<Location>(getWarehouseWiseLocation(selectedWarehouse.NAME));
                    LocationItems = null;
                }
            }
        }

        public Location selectedLocation
        {
            get
            {
                return _selectedLocation;
            }

            set
            {
                _selectedLocation = value;
                OnPropertyChanged("selectedLocation");

                if (selectedLocation != null)
                {
                    // The list is replaced with the rows stored for this location, so items added
                    // but not saved for the previous location are dropped.
                    LocationItems = new ObservableCollection<MiniProductForMapping>(getLocationWiseItems(selectedLocation.NAME));
                }
            }
        }

        public ObservableCollection<MiniProductForMapping> LocationItems
        {
            get
            {
                return _LocationItems;
            }

            set
            {
                _LocationItems = value;
                OnPropertyChanged("LocationItems");
            }
        }

        public ObservableCollection<MiniProductForMapping> AllLocationItems
        {
            get
            {
                return _AllLocationItems;
            }

            set
            {
                _AllLocationItems = value;
                OnPropertyChanged("AllLocationItems");
            }
        }

        public ObservableCollection<Location> Locations
        {
            get
            {
                return _Locations;
            }

            set
            {
                _Locations = value;
                OnPropertyChanged("Locations");
            }
        }
        #endregion
        #region commands
        /// <summary>
        /// Each get builds a new RelayCommand around the same handler.
        /// </summary>
        public RelayCommand SaveItemLocationCommand { get { return new RelayCommand(ExecuteSaveItemLocationCommand); } }
        public RelayCommand AddItemCommand { get { return new RelayCommand(ExecuteAddItemCommand); } }
        public RelayCommand RemoveCommand { get { return new RelayCommand(ExecuteRemoveCommand); } }
        #endregion

        #region command actions
        private void ExecuteAddItemCommand(object obj)
        {
            // Product, warehouse and location must all be chosen and the product must have an
            // MCODE; otherwise the command does nothing.
            if (selectedProduct != null && !string.IsNullOrEmpty(selectedProduct.MCODE) && selectedWarehouse != null && selectedLocation != null)
            {
                if (LocationItems == null) { LocationItems = new ObservableCollection<MiniProductForMapping>(); }
                // Duplicates are detected by MCODE within this list only; a mapping to another
                // location is caught when saving.
                if (LocationItems.Any(x => x.MCODE == selectedProduct.MCODE)) { MessageBox.Show("Already Contain Item in Location"); return; }
                LocationItems.Add(new MiniProductForMapping()
                {
                    MCODE = selectedProduct.MCODE,
                    DESCA = selectedProduct.DESCA,
                    LOCATION = selectedLocation.NAME,
                    MENUCODE = selectedProduct.MENUCODE,
                    Warehouse = selectedWarehouse.NAME
                });
                // Clearing the selection resets the product picker for the next item.
                selectedProduct = null;
            }
        }
        public LocationItemStockMappingViewModel()
        {
            try
            {
                // If loading fails, the error is shown and AllLocationItems stays null.
                AllLocationItems = new ObservableCollection<MiniProductForMapping>(getAllLocationWiseItems());
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        private void ExecuteSaveItemLocationCommand(object obj)
        {
            try
            {
                // An empty list returns before any database work, so the location's existing rows
                // stay in place.
                if (LocationItems == null || LocationItems.Count == 0) { return; }
                var insertquery = "INSERT INTO TBL_ITEM_LOCATIONS (sno,LOCATION,ITEM) VALUES(@sno,@LOCATION,@ITEM)";
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    conn.Open();
                    SqlTransaction tran = conn.BeginTransaction();
                    try
                    {
                        // Every entry in the list was added with, or loaded for, the selected
                        // location, so the first item's LOCATION identifies the rows to replace.
                        conn.Execute("DELETE FROM TBL_ITEM_LOCATIONS WHERE LOCATION=@LOCATION", new { LOCATION = LocationItems.FirstOrDefault().LOCATION }, transaction: tran);
                        foreach (var item in LocationItems)
                        {
                            // After the delete, any remaining row for this item belongs to a
                            // different location. One such item rolls back the whole save, delete
                            // included. Example: item A is mapped to Shelf1 and the Shelf2 list
                            // contains A, so Shelf2 keeps its previous rows.
                            if (conn.QueryFirstOrDefault<ItemLocation>("Select * from TBL_ITEM_LOCATIONS where item=@item", new { item = item.MCODE }, transaction: tran) != null)
                            {
                                MessageBox.Show("The item " + item.DESCA + " is already mapped to location.", "Location Item", MessageBoxButton.OK, MessageBoxImage.Warning);
                                tran.Rollback();
                                return;
                            }
                            conn.Execute(insertquery, new
                            {
                                sno = conn.ExecuteScalar<int>("SELECT ISNULL(MAX(sno),0)+1 from TBL_ITEM_LOCATIONS", transaction: tran),
                                LOCATION = item.LOCATION,
                                ITEM = item.MCODE
                            }, tran);
                        }
                        tran.Commit();
                        MessageBox.Show("Items Mapped to the Location Successfully...");
                        // After the commit, the selection and list are cleared and the
                        // all-locations list is reloaded so it shows the new mapping.
                        selectedLocation = null;
                        LocationItems = null;
                        AllLocationItems = new ObservableCollection<MiniProductForMapping>(getAllLocationWiseItems());
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the delete, the check or the inserts rolls back all of
                        // them.
                        tran.Rollback();
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        private void ExecuteRemoveCommand(object obj)
        {
            // The row to remove arrives as the command parameter; anything else is ignored.
            if (!(obj is MiniProductForMapping)) return;
            try
            {
                LocationItems.Remove(obj as MiniProductForMapping);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }
        #endregion

        #region private method
        /// <summary>
        /// ToList runs the query before the connection is disposed. On error, the message is shown
        /// and null is returned.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Location> getWarehouseWiseLocation(string warehouse)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    return conn.Query<Location>("SELECT NAME,Warehouse,Description FROM LOCATION WHERE Warehouse= @Warehouse AND Type='Shelf'",
                            new { Warehouse = warehouse }).ToList();
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); return null; }
        }
        /// <summary>
        /// Returns only menu items of TYPE 'A' that have a row for this location, with the
        /// warehouse taken from LOCATION.
        /// </summary>
        private System.Collections.Generic.IEnumerable<MiniProductForMapping> getLocationWiseItems(string location)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    return conn.Query<MiniProductForMapping>("SELECT MI.MCODE,MI.MENUCODE,MI.DESCA,IL.LOCATION,L.Warehouse FROM MENUITEM MI INNER JOIN TBL_ITEM_LOCATIONS IL  ON MI.MCODE=IL.ITEM  INNER JOIN LOCATION L ON IL.LOCATION=L.NAME WHERE MI.TYPE='A' AND IL.LOCATION=@LOCATION ",
                            new { LOCATION = location }).ToList();
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); return null; }
        }
        /// <summary>
        /// Same join as getLocationWiseItems without the location filter, giving the mappings of
        /// every location.
        /// </summary>
        private System.Collections.Generic.IEnumerable<MiniProductForMapping> getAllLocationWiseItems()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    return conn.Query<MiniProductForMapping>("SELECT MI.MCODE,MI.MENUCODE,MI.DESCA,IL.LOCATION,L.Warehouse FROM MENUITEM MI INNER JOIN TBL_ITEM_LOCATIONS IL  ON MI.MCODE=IL.ITEM  INNER JOIN LOCATION L ON IL.LOCATION=L.NAME WHERE MI.TYPE='A'"
                        ).ToList();
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); return null; }
        }
        #endregion
    }

    /// <summary>
    /// Row model with an id and a name, each raising a change notification.
    /// </summary>
    class filterL : BaseModel
    {
        private int _id;

        public int id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _name;

        public string name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                OnPropertyChanged("name");
            }
        }

    }

    /// <summary>
    /// Dapper maps TBL_ITEM_LOCATIONS rows onto sno and LOCATION. The save uses it only to test
    /// whether a row exists for an item.
    /// </summary>
    class ItemLocation : BaseModel
    {
        private int _sno;

        public int sno
        {
            get
            {
                return _sno;
            }

            set
            {
                _sno = value;
                OnPropertyChanged("sno");
            }
        }

        private string _LOCATION;

        public string LOCATION
        {
            get
            {
                return _LOCATION;
            }

            set
            {
                _LOCATION = value;
                OnPropertyChanged("LOCATION");
            }
        }

        private string _ITEM;

    }

    /// <summary>
    /// Row model for one item in a location list. MCODE is the key checked for duplicates and
    /// stored as ITEM, and LOCATION is the location name the save writes.
    /// </summary>
    class MiniProductForMapping : BaseModel
    {
        #region private member
        private string _MCODE;
        private string _DESCA;
        private string _MENUCODE;
        private string _Location;
        private string _Warehouse;
        #endregion
        #region public property
        public string MCODE
        {
            get
            {
                return _MCODE;
            }
            set
            {
                _MCODE = value;
                OnPropertyChanged("MCODE");
            }
        }
        public string DESCA
        {
            get
            {
                return _DESCA;
            }
            set
            {
                _DESCA = value;
                OnPropertyChanged("DESCA");
            }
        }
        public string MENUCODE
        {
            get
            {
                return _MENUCODE;
            }
            set
            {
                _MENUCODE = value;
                OnPropertyChanged("MENUCODE");
            }
        }
        public string LOCATION
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
                OnPropertyChanged("LOCATION");
            }
        }
        public string Warehouse
        {
            get
            {
                return _Warehouse;
            }
            set
            {
                _Warehouse = value;
                OnPropertyChanged("Warehouse");
            }
        }
        #endregion
    }
}
