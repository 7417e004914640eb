/*
 * Drives a stock issue voucher that moves products out of a source warehouse (BILLTO) into a
 * destination warehouse (BILLTOADD) on the shared TrnMainBaseModelObj inherited from the entry
 * base class. Lines can be entered by hand, imported, or pulled from a requisition:
 * ExecuteLoadFromRequisition fills popupOrderEntryList and opens a dialog, whose OK and clear
 * commands then work on that same list. Saving validates division and both warehouses, then builds
 * one mirrored incoming row per product for the destination before handing everything to
 * TrnmainSaveAndLoad. Undo resets the model and the editing fields for a fresh entry.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.UserInterfaces.Transaction;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class StockIssueViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        #region 'CTOR'

        /// <summary>
        /// Created once per view model with the transaction connection string; only the requisition
        /// load uses it.
        /// </summary>
        RequisitionEntryDataAccess reda = new RequisitionEntryDataAccess() { ConnString = GlobalClass.TConnectionString };
        public StockIssueViewModel(VoucherTypeEnum vt)
            : base(vt)
        {
            JournalType = vt;

            AddCommand = new RelayCommand(ExecuteAdd);
            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesChooserCommand);
            LoadFromRequisitionCommand = new RelayCommand(ExecuteLoadFromRequisition);

            clearCommand = new RelayCommand(ExecutePopupClear);
            okCommand = new RelayCommand(ExecutePopupOk);
            ShowLoadByRequisition = true;
        }

        /// <summary>
        /// Replaces ProdList with the popup lines that have a positive Quantity and a non-null
        /// MCODE, dropping any lines already entered. For RATE 50 and Quantity 3: AMOUNT and
        /// NETAMOUNT become 150, while RealQty and AltQty become 3 and the alternate rate and unit
        /// mirror the main ones.
        /// </summary>
        private void ExecutePopupOk(object obj)
        {
            TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
            _tempList2 = new ObservableCollection<TrnProd>();
            foreach (var item in popupOrderEntryList)
            {
                if (item.Quantity > 0 && item.MCODE != null)
                {
                    item.ALTRATE = item.RATE;
                    item.AMOUNT = item.RATE * item.Quantity;
                    item.NETAMOUNT = item.AMOUNT;
                    item.RealQty = item.Quantity;
                    item.AltQty = item.Quantity;
                    item.REALRATE = item.RATE;
                    item.ALTUNIT = item.UNIT;
                    _tempList2.Add(item);
                }
            }
            TrnMainBaseModelObj.ProdList = _tempList2;
            TrnMainBaseModelObj.CalculateTotals();
        }

        /// <summary>
        /// Only zeroes quantities in the popup list, which makes ExecutePopupOk skip every line.
        /// ProdList is not touched, and a null or empty list is ignored.
        /// </summary>
        private void ExecutePopupClear(object obj)
        {
            if (popupOrderEntryList == null) return;
            if (popupOrderEntryList.Count < 1) return;
            foreach (var item in popupOrderEntryList)
            {
                item.Quantity = 0;
            }
        }

        private void ExecuteLoadFromRequisition(object obj)
        {
            // Only negative ids are skipped, so the default id of 0 still queries the requisition
            // details.
            if (RequisitionId < 0) return;
            popupOrderEntryList = new System.Collections.ObjectModel.ObservableCollection<TrnProd>(reda.GetProductByRequisitionDetails(RequisitionId));
            try
            {
                // The dialog receives this instance and blocks until closed; exceptions raised
                // while building or showing it are reported in a message box.
                LoadRequisitionWindow popupWindow = new LoadRequisitionWindow(this);
                popupWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void ExecuteAdd(object obj)
        {
            // Stamps the source warehouse on the line before the base class adds it.
            TrnProdObj.WAREHOUSE = TrnMainBaseModelObj.BILLTO;
            base.ExecuteAdd(obj);
        }
        #endregion

        #region 'Event'

        /// <summary>
        /// Gets or sets a WarehouseList collection.
        /// </summary>
        private ObservableCollection<TWarehouse> _warehouseList;
        /// <summary>
        /// On first read, copies StaticCollection.WarehouseList into a local collection; later
        /// reads return that copy until the setter replaces it.
        /// </summary>
        public ObservableCollection<TWarehouse> WarehouseList 
        {
            get 
            {
                if (_warehouseList == null)
                {
                    _warehouseList = new ObservableCollection<TWarehouse>(StaticCollection.WarehouseList);

                }
                return _warehouseList; 
            }

            set
            {
                _warehouseList = value;
                OnPropertyChanged("WarehouseList");
            }
        }
        private DataTable _dataTable;

        private bool check;

        TrnProd _selectedTrnProd;
        public TrnProd selectedTrnProd
        {
            get { return _selectedTrnProd; }
            set { _selectedTrnProd = value; OnPropertyChanged("selectedTrnProd"); }
        }




        ObservableCollection<TrnProd> _TempList;

        /// <summary>
        /// Builds a new collection on every read: when the setting equals 0 only items with PTYPE
        /// below 10 are listed, otherwise the base list is returned unchanged.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<Item> ProductList
        {
            get
            {
                if (GlobalSetting.DonotListServiceItemInPurchase == 0)
                    return new ObservableCollection<Item>(base.ProductList.Where(x => x.PTYPE < 10));
                else
                    return base.ProductList;

            }
        }

        private int _RequisitionId;
        private ObservableCollection<TrnProd> _popupOrderEntryList;
        private ObservableCollection<TrnProd> _tempList2;

        /// <summary>
        /// Filled by ExecuteLoadFromRequisition and read by the popup OK and clear commands.
        /// </summary>
        public ObservableCollection<TrnProd> popupOrderEntryList
        {
            get
            {
                return _popupOrderEntryList;
            }

            set
            {
                _popupOrderEntryList = value;
                OnPropertyChanged("popupOrderEntryList");
            }
        }

        public RelayCommand LoadFromRequisitionCommand { get; set; }

        public RelayCommand okCommand { get; set; }
        public RelayCommand clearCommand { get; set; }

        /// <summary>
        /// Zero means no requisition. SaveMethod copies a non-zero id into REFORDBILL, and
        /// UndoMethod sets it back to 0.
        /// </summary>
        public int RequisitionId
        {
            get
            {
                return _RequisitionId;
            }

            set
            {
                _RequisitionId = value;
                OnPropertyChanged("RequisitionId");
            }
        }



        #endregion

        #region 'Events'

        /// <summary>
        /// Moves the selected grid row back into the editor: a copy becomes TrnProdObj, the row
        /// leaves ProdList and the bill is recalculated, so adding again re-inserts the edited
        /// line.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd == null) return;
            TrnProdObj = GParse.CopyPropertyValues(selectedTrnProd, new TrnProd()) as TrnProd;
            SelectedProduct = selectedTrnProd.MCODE;
            // FirstOrDefault leaves SelectedAltUnit null when no alternate unit matches the row's
            // ALTUNIT.
            SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
            // Writes the backing field and raises BARCODE by hand instead of going through the
            // BARCODE setter.
            _BARCODE = selectedTrnProd.BC;
            OnPropertyChanged("BARCODE");
            // These are reassigned after SelectedProduct and SelectedAltUnit are set, so the row's
            // own alternate rate and quantities are what stay in the editor.
            TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
            TrnProdObj.AltQty = selectedTrnProd.AltQty;
            TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;
            TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
            TrnMainBaseModelObj.ReCalculateBill();

        }


        /// <summary>
        /// Values are cast to short and assigned to FocusedElement to move input focus.
        /// </summary>
        private enum FocusElements
        {
            VoucharNo = 1,
            ChalanoNo = 2,
            WarehouseFrom = 3,
            WarehouseTo = 4,
            Barcode = 5,
            Menucode = 6,
            Quantity = 7
        }

        /* Imports Products from file.
         */
        private void ExecuteImport(object obj)
        {
            // Import runs only in New mode. Each imported line gets zero incoming quantities, and
            // its real and alternate quantities are set to the imported Quantity.
            if (_action.Mode() != ButtonAction.New)
                return;
            base.OnPropertyChanged("SelectedDivision");
            CsvToProdList();
            foreach (var item in TrnMainBaseModelObj.ProdList)
            {
                item.REALQTY_IN = 0;
                item.ALTQTY_IN = 0;
                item.RealQty = item.Quantity;
                item.AltQty = item.Quantity;
            }
            check = false;
        }

        public override bool UndoMethod(object obj)
        {
            // A fresh StockIssue model discards all lines; the division is kept only when one is
            // selected.
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.StockIssue);
            if (selectedDivision != null)
                TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            SelectedProduct = null;

            // In Edit mode the voucher number is kept, so undo only clears the entry.
            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            productObj = new Product();
            selectedTrnProd = new TrnProd();
            TrnProdObj = new TrnProd();
            BARCODE = null;
            FocusedElement = (short)FocusElements.VoucharNo;
            // The source warehouse defaults to the current user's warehouse.
            TrnMainBaseModelObj.BILLTO = GlobalClass.CurUser.userWarehouse;
            RequisitionId = 0;
            return false;
        }

        public override void SaveMethod(object obj)
        {
            // Checks run in order and stop at the first failure, moving focus to the offending
            // field where one exists; the source and destination must both be set and must differ.
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?",
                "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            if (string.IsNullOrEmpty(TrnMainBaseModelObj.DIVISION))
            {
                MessageBox.Show("Please select the division ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTO))
            {
                MessageBox.Show("Please insert the Warehouse From ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.WarehouseFrom;
                return;
            }
            if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTOADD))
            {
                MessageBox.Show("Please insert the Warehouse To ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.WarehouseTo;
                return;
            }
            if (TrnMainBaseModelObj.BILLTO == TrnMainBaseModelObj.BILLTOADD)
            {
                MessageBox.Show("Invalid Entry! Choose different Warehouse To and From..", "Duplicate Data",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.WarehouseTo;
                return;
            }
            if (RequisitionId != 0)
            {
                TrnMainBaseModelObj.REFORDBILL = RequisitionId.ToString();
            }
            // Products and recipes are saved, transactions are not.
            var saveData = new TrnmainSaveAndLoad(TrnMainBaseModelObj)
            {
                DoSaveProd = true,
                DoSaveTran = false,
                DoSaveReceipe = true,
                ConnString = GlobalClass.TConnectionString
            };
            // Each issue line gets a mirrored row for the destination with outgoing and incoming
            // quantities swapped. For item RealQty 5, REALQTY_IN 0 from warehouse A to B: the
            // issue row leaves A with 5 out, and the addition row gets RealQty 0, REALQTY_IN 5,
            // WAREHOUSE B and ADDTIONALROW 1.
            TrnMainBaseModelObj.AdditionProdList = new ObservableCollection<TrnProd>();
            foreach (TrnProd item in TrnMainBaseModelObj.ProdList)
            {
                item.VoucherType = TrnMainBaseModelObj.VoucherType;
                item.WAREHOUSE = TrnMainBaseModelObj.BILLTO;
                item.DIVISION = TrnMainBaseModelObj.DIVISION;
                TrnProd Addition = new TrnProd();
                GlobalClass.CopyPropertyValuesOnlyPresent(item, Addition);
                Addition.RealQty = item.REALQTY_IN;
                Addition.REALQTY_IN = item.RealQty;
                Addition.ALTQTY_IN = item.AltQty;
                Addition.AltQty = item.ALTQTY_IN;
                Addition.WAREHOUSE = TrnMainBaseModelObj.BILLTOADD;
                Addition.ADDTIONALROW = 1;
                TrnMainBaseModelObj.AdditionProdList.Add(Addition);
            }
            // Runs after both product lists are built and before SaveData is called.
            CommonValuesForSaveTrnmain();

            var response = saveData.SaveData("");
            // On "ok" the voucher can be printed, then the view switches to Edit mode and
            // voucharList is cleared; any other status shows the response result.
            if (response.status == "ok")
            {
                if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.PrintMethod(null);
                }

                SetAction(ButtonAction.Edit, null);
                voucharList = null;
            }
            else
                MessageBox.Show(response.result.ToString());
        }
        #endregion
    }
}
