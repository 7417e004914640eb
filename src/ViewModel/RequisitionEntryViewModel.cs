/*
 * Runs a WPF requisition entry screen on top of ucEntryPartViewModel, keeping one Requisition
 * header (RequisitionObj) and its detail lines while RequisitionEntryDataAccess does all database
 * work. Lines reach the grid in three ways. Single items are chosen by code or barcode into
 * Requisition_DetailObj and pushed by ExecuteAdd. An Excel sheet can be imported. A reorder popup
 * can be loaded with calculated quantities, scaled by Percentage and copied in by the OK command.
 * The inherited _action mode decides whether SaveMethod inserts or updates, and the AD and BS date
 * properties update each other.
 */
using ExcelDataReader;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModels;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Holds the state of one requisition being created, loaded or edited; the inherited members
    /// (_action, SetAction, ExecuteUndo, AddCommand, EditVisible, DeleteVisible) drive which of the
    /// overridden New, Load, Save, Delete, Print and Undo methods the toolbar reaches.
    /// </summary>
    public class RequisitionEntryViewModel : ucEntryPartViewModel
    {
    
        #region Property Details
        #region BackGround Objects
        /// <summary>
        /// Created in the constructor with GlobalClass.TConnectionString; every table creation,
        /// lookup, reorder calculation, insert, update and delete in this class goes through this
        /// one instance.
        /// </summary>
        RequisitionEntryDataAccess reda;
        private Requisition _RequisitionObj;
        private Requisition_Detail _Requisition_DetailObj;
        /// <summary>
        /// Grid row picked by the user; ExecuteGridDoubleClickEvent copies it into the editor and
        /// then removes it from the details.
        /// </summary>
        private Requisition_Detail _selectedReqDetails;
        private DateTime _Date1;
        private DateTime _Date2;
        private string _ItemType;

        /// <summary>
        /// Set from ItemType and passed, together with the lead period, to the reorder quantity
        /// calculation.
        /// </summary>
        private int _CoveragePeriod;
        public int _LeadPeriod;
     
        private ObservableCollection<Product> _ItemList;
        private string _SelectedItemMcode;

        private ObservableCollection<TDivision> _divisionList;
        private ObservableCollection<TWarehouse> _warehouseList;
        private ObservableCollection<TWarehouse> _ToWarehouseList;
        private ObservableCollection<TDivision> _ToDivisionList;

        /// <summary>
        /// Rows come back from the reorder calculation and are read through dynamic, so each row
        /// must expose ROQTY, BaseRoQty and MCODE; a missing member fails only at run time.
        /// </summary>
        private ObservableCollection<Object> _popupRequisitionEntryList;
        
        private ObservableCollection<Requisition> _ReqIdList;
        private bool _TVisibility;
        private bool _CVisibility;
        private string _BSDATE1;
        private string _BSDATE2;

        private object _SelectedpopupRequisition;
        private decimal _Percantage;


        /// <summary>
        /// Filled lazily from StaticCollection on the first read, so the constructor's filter for
        /// ToDivisionList always has a list to work from.
        /// </summary>
        public ObservableCollection<TDivision> divisionList
        {
            get
            {
                if (_divisionList == null)
                {
                    _divisionList = new ObservableCollection<TDivision>(StaticCollection.DivisionList);
                }

                return _divisionList;
            }
            set
            {
                _divisionList = value;
                OnPropertyChanged(nameof(divisionList));
            }
        }
        /// <summary>
        /// Never filled lazily; the constructor sets it to every division except the current
        /// user's.
        /// </summary>
        public ObservableCollection<TDivision> ToDivisionList
        {
            get { return _ToDivisionList; }
            set
            {
                _ToDivisionList = value;
                OnPropertyChanged(nameof(ToDivisionList));
            }
        }
        /// <summary>
        /// Same lazy copy as divisionList, taken from StaticCollection.WarehouseList.
        /// </summary>
        public ObservableCollection<TWarehouse> warehouseList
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
                OnPropertyChanged(nameof(warehouseList));
            }
        }
        /// <summary>
        /// Set in the constructor to all warehouses whose NAME differs from the current user's
        /// warehouse.
        /// </summary>
        public ObservableCollection<TWarehouse> ToWarehouseList
        {
            get { return _ToWarehouseList; }
            set
            {
                _ToWarehouseList = value;
                OnPropertyChanged(nameof(ToWarehouseList));
            }
        }
        public ObservableCollection<Product> ItemList
        {
            get { return _ItemList; }
            set
            {
                _ItemList = value;
                OnPropertyChanged(nameof(ItemList));
            }
        }
        public ObservableCollection<Object> popupRequisitionEntryList
        {

            get { return _popupRequisitionEntryList; }
            set
            {
                _popupRequisitionEntryList = value;
                OnPropertyChanged(nameof(popupRequisitionEntryList));
            }
        }

        public Object SelectedpopupRequisition
        {
             get { return _SelectedpopupRequisition; }
            set
            {
                _SelectedpopupRequisition = value;
                OnPropertyChanged(nameof(SelectedpopupRequisition));
            }
    }
        /// <summary>
        /// Applied to each row's BaseRoQty, not to its current ROQTY, so pressing increase twice
        /// with the same value gives the same quantities as pressing it once.
        /// </summary>
        public decimal Percentage
        {
            get { return _Percantage; }
            set
            {
                _Percantage = value;
                OnPropertyChanged(nameof(Percentage));

            }
        }
        /// <summary>
        /// The percentage commands refresh this window's dgpopupRequisition grid, so it has to be
        /// assigned before either of them runs.
        /// </summary>
        public PopUpRequisition PopUpRequisitionWindow { get; set; }

        public ObservableCollection<Requisition> ReqIdList
        {
            get { return _ReqIdList; }
            set
            {
                _ReqIdList = value;
                OnPropertyChanged(nameof(ReqIdList));
            }
        }

        public Requisition RequisitionObj
        {
            get { return _RequisitionObj; }
            set
            {
                _RequisitionObj = value;
                OnPropertyChanged(nameof(RequisitionObj));
            }
        }
        public Requisition_Detail Requisition_DetailObj
        {
            get { return _Requisition_DetailObj; }
            set
            {
                _Requisition_DetailObj = value;
                OnPropertyChanged(nameof(Requisition_DetailObj));
            }
        }
        public Requisition_Detail selectedReqDetails
        {
            get { return _selectedReqDetails; }
            set
            {
                _selectedReqDetails = value;
                OnPropertyChanged(nameof(selectedReqDetails));
            }
        }
        /// <summary>
        /// The equality check stops the product from being reloaded when the same code is set
        /// again. A non-empty code fills the editor through changeItemEvent, while null or empty
        /// only clears the code and leaves the editor's other fields as they were.
        /// </summary>
        public string SelectedItemMcode
        {
            get { return _SelectedItemMcode; }
            set
            {
                if (_SelectedItemMcode == value)
                { return; }

                _SelectedItemMcode = value;
                if (!string.IsNullOrEmpty(_SelectedItemMcode))
                {
                    changeItemEvent();
                }
                OnPropertyChanged(nameof(SelectedItemMcode));
            }
        }
        /// <summary>
        /// Creates the editor object when needed, loads the Product for the current code and copies
        /// its base unit. The barcode is overwritten from the product only when the change did not
        /// start from barcode entry, so a scanned barcode stays as typed.
        /// </summary>
        private void changeItemEvent(bool IsbarcodeChangeEvent=false)
        {
            if (Requisition_DetailObj == null)
                Requisition_DetailObj = new Requisition_Detail();

            Requisition_DetailObj.Mcode = _SelectedItemMcode;
            Requisition_DetailObj.Item = new Product(_SelectedItemMcode, false);


            Requisition_DetailObj.Unit = Requisition_DetailObj.Item.BASEUNIT;
            if (!IsbarcodeChangeEvent)
            {
                Requisition_DetailObj.Bcode = Requisition_DetailObj.Item.BARCODE;
            }
        }
        public bool TVisibility
        {
            get { return _TVisibility; }
            set
            {
                _TVisibility = value;
                OnPropertyChanged(nameof(TVisibility));
            }
        }
        public bool CVisibility
        {
            get { return _CVisibility; }
            set
            {
                _CVisibility = value;
                OnPropertyChanged(nameof(CVisibility));
            }
        }

        /// <summary>
        /// Each read of these properties builds a new RelayCommand bound to the matching Execute
        /// method.
        /// </summary>
        public RelayCommand GridDoubleClickEvent => new RelayCommand(ExecuteGridDoubleClickEvent);
        public RelayCommand ExcelImportEvent => new RelayCommand(ExecuteExcelImportEvent);
        public RelayCommand BarcodeChangeCommand => new RelayCommand(ExecuteBarcodeChangeCommand);
        public RelayCommand DateSelectionThisWeek => new RelayCommand(ExecuteDateSelectionThisWeek);
        public RelayCommand DateSelectionThisMonth => new RelayCommand(ExecuteDateSelectionThisMonth);
        public RelayCommand DateSelectionThisYear => new RelayCommand(ExecuteDateSelectionThisYear);

        public RelayCommand OpenCommand => new RelayCommand(ExecuteOpenCommand);
        public RelayCommand loadCommand => new RelayCommand(ExecuteloadCommand);
        public RelayCommand clearCommand => new RelayCommand(ExecuteclearCommand);
        public RelayCommand CloseRequisitionCommand => new RelayCommand(ExecuteCloseRequisitionCommand);
        public RelayCommand okCommand => new RelayCommand(ExecuteokCommand);
        public RelayCommand DecreasePercentageCommand => new RelayCommand(ExecuteDecreasePercentageCommand);
        public RelayCommand IncreasePercentageCommand => new RelayCommand(ExecuteIncreasePercentageCommand);

        /// <summary>
        /// Sets ROQTY = ceiling(BaseRoQty + BaseRoQty × Percentage / 100). For example, with
        /// BaseRoQty 10 and Percentage 15 this gives 10 + 1.5 = 11.5, rounded up to 12. A
        /// Percentage above 99 changes nothing.
        /// </summary>
        private void ExecuteIncreasePercentageCommand(object obj)
        {

            if (Percentage> 99)
            { return; }
            popupRequisitionEntryList?.ToList().ForEach((dynamic x) =>
            {
                x.ROQTY = Math.Ceiling(x.BaseRoQty + ((x.BaseRoQty * Percentage) / 100));
            });
            // The rows are changed in place and the collection is not replaced, so the grid is
            // redrawn here to show the new ROQTY values.
            PopUpRequisitionWindow.dgpopupRequisition.Items.Refresh();
        }
        /// <summary>
        /// Sets ROQTY = ceiling(BaseRoQty − BaseRoQty × Percentage / 100). For example, with
        /// BaseRoQty 10 and Percentage 15 this gives 8.5, rounded up to 9. A Percentage below 1,
        /// including 0, changes nothing. Because both commands start from BaseRoQty, a decrease
        /// after an increase does not step back from the increased value.
        /// </summary>
        private void ExecuteDecreasePercentageCommand(object obj)
        {
            if (Percentage < 1)
            { return; }
            popupRequisitionEntryList?.ToList().ForEach((dynamic x) =>
            {
                x.ROQTY = Math.Ceiling(x.BaseRoQty - ((x.BaseRoQty * Percentage) / 100));
            });
            PopUpRequisitionWindow.dgpopupRequisition.Items.Refresh();
        }
        /// <summary>
        /// Empties the list in place; a following OK then replaces the requisition's details with
        /// an empty collection.
        /// </summary>
        private void ExecuteclearCommand(object obj)
        {
            popupRequisitionEntryList?.Clear();

        }
        /// <summary>
        /// Asks the data layer for reorder rows using the current date range, item type, coverage
        /// and lead periods. Assigning the property raises a change notification so the popup grid
        /// binds to the new rows.
        /// </summary>
        private void ExecuteloadCommand(object obj)
        {
            popupRequisitionEntryList = reda.GetCalculatedReOrderQuantity(DATE1, DATE2, ItemType, CoveragePeriod, LeadPeriod).ToObservableCollection();
            // Keeps each calculated ROQTY as BaseRoQty, so later percentage changes always scale
            // from the calculated value.
            popupRequisitionEntryList.ToList().ForEach((dynamic x) =>
            {
                x.BaseRoQty = x.ROQTY;
            });
        }

        /// <summary>
        /// An unchanged value returns early. Otherwise the BS text is recomputed and written to the
        /// backing field rather than through BSDATE1, so the two setters never call each other;
        /// BSDATE1 is notified only when its text really changes.
        /// </summary>
        public DateTime DATE1
        {
            get { return _Date1; }
            set
            {
                if (_Date1 == value) { return; }
                _Date1 = value;
                OnPropertyChanged(nameof(DATE1));

                string g = _Date1.GetBSDate();
                if (g != _BSDATE1)
                {
                    _BSDATE1 = g;
                    OnPropertyChanged(nameof(BSDATE1));
                }
            }
        }

        /// <summary>
        /// Mirrors DATE1 for the end of the range and BSDATE2.
        /// </summary>
        public DateTime DATE2
        {
            get { return _Date2; }
            set
            {
                if (_Date2 == value) { return; }
                _Date2 = value;
                OnPropertyChanged(nameof(DATE2));

                string g = _Date2.GetBSDate();
                if (g != _BSDATE2)
                {
                    _BSDATE2 = g;
                    OnPropertyChanged(nameof(BSDATE2));
                }
            }
        }
        /// <summary>
        /// Only the exact, case-sensitive text "Perishable" gives a coverage of 1 day; any other
        /// value, null included, gives 7. Each change overwrites a coverage period the user typed.
        /// </summary>
        public string ItemType
        {
            get { return _ItemType; }
            set
            {
                _ItemType = value;
                CoveragePeriod = _ItemType =="Perishable"?1:7;

                OnPropertyChanged(nameof(ItemType));
            }
        }
        public int CoveragePeriod
        {
            get { return _CoveragePeriod; }
            set
            {
                _CoveragePeriod = value;

                OnPropertyChanged(nameof(CoveragePeriod));
            }
        }
        public int LeadPeriod
        {
            get { return _LeadPeriod; }
            set
            {
                _LeadPeriod = value;

                OnPropertyChanged(nameof(LeadPeriod));
            }
        }
        /// <summary>
        /// Null is ignored with no notification. Text that GetAdDate cannot convert raises BSDATE1
        /// again, so the bound control shows the last good value. Valid text moves _Date1 directly
        /// and notifies DATE1 only when the date changed. The text is stored as given, not
        /// reformatted.
        /// </summary>
        public string BSDATE1
        {
            get { return _BSDATE1; }
            set
            {
                if (value == null) { return; }
                DateTime? gDate = value.GetAdDate();
                if (gDate == null) { OnPropertyChanged(nameof(BSDATE1)); return; }
                if (_Date1 != gDate)
                {
                    _Date1 = gDate.Value;

                    OnPropertyChanged(nameof(DATE1));

                }
                _BSDATE1 = value;

                OnPropertyChanged(nameof(BSDATE1));


            }
        }
        /// <summary>
        /// Same conversion and notification rules as BSDATE1, applied to the end date.
        /// </summary>
        public string BSDATE2
        {
            get { return _BSDATE2; }
            set
            {
                if (value == null) { return; }
                DateTime? gDate = value.GetAdDate();
                if (gDate == null) { OnPropertyChanged(nameof(BSDATE2)); return; }
                if (_Date2 != gDate)
                {
                    _Date2 = gDate.Value;

                    OnPropertyChanged(nameof(DATE2));

                }
                _BSDATE2 = value;

                OnPropertyChanged(nameof(BSDATE2));


            }
        }


        #endregion

        #region Command Methods

        /// <summary>
        /// ExecuteokCommand builds this collection and then assigns it as the requisition's
        /// details, so both names refer to the same collection until the details are replaced.
        /// </summary>
        public ObservableCollection<Requisition_Detail> _tempList2 { get; set; }
        /// <summary>
        /// Does nothing for an empty barcode. The selected product's code is written to the backing
        /// field and announced by hand instead of through SelectedItemMcode. The setter would run
        /// changeItemEvent with the barcode flag off and replace the typed barcode; calling it here
        /// with true keeps that barcode. Errors are shown in a message box.
        /// </summary>
        private void ExecuteBarcodeChangeCommand(object obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(Requisition_DetailObj.Bcode))
                {
                    BarcodePopUpBase barcodeWindow = new BarcodePopUpBase(Requisition_DetailObj.Bcode);
                    if (barcodeWindow.SelectedBcode != null)
                    {
                        Product p = new Product(barcodeWindow.SelectedBcode.MCODE, true);
                        _SelectedItemMcode = p.MCODE;
                        OnPropertyChanged(nameof(SelectedItemMcode));
                        changeItemEvent(true);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        //constructor
        public RequisitionEntryViewModel(VoucherTypeEnum vouchertype) : base(vouchertype)
        {
            // The default range is the last seven days. It is written to backing fields, so
            // BSDATE1 and BSDATE2 stay null until a date setter runs.
            reda = new RequisitionEntryDataAccess() { ConnString = GlobalClass.TConnectionString };
            _Date1 = DateTime.Today.AddDays(-7);
            _Date2 = DateTime.Today;
            _CVisibility = true;
            try
            {
                // Replaces the inherited add command so that adding a line runs ExecuteAdd.
                AddCommand = new RelayCommand(ExecuteAdd);
                // Runs before any requisition query in the constructor. Any exception in this
                // block is shown and leaves the lists after the failing step unset.
                reda.createReqTable();

                EditVisible = true;
                DeleteVisible = true;

                RequisitionObj = new Requisition();
                ItemList = new ObservableCollection<Product>(reda.GetItemList());

                // Gives the header an empty detail collection so ExecuteAdd and SaveMethod can
                // work on it right away.
                RequisitionObj = new Requisition { Requisition_Details = new ObservableCollection<Requisition_Detail>() };
       

                RequisitionObj.FromWarehouse = GlobalClass.CurUser.userWarehouse;

                // The destination pickers leave out the user's own warehouse and division, matched
                // by NAME.
                ToWarehouseList = new ObservableCollection<TWarehouse>(warehouseList.Where(x => x.NAME != GlobalClass.CurUser.userWarehouse));
                ToDivisionList = new ObservableCollection<TDivision>(divisionList.Where(x => x.NAME != GlobalClass.CurUser.userDivision));
                ReqIdList = new ObservableCollection<Requisition>(reda.GetReqIdList());
              
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
      
        /// <summary>
        /// Does nothing once today is past the end of the current fiscal year. Otherwise the range
        /// becomes today minus 7 days through today, and each setter raises its own AD and BS
        /// notifications.
        /// </summary>
        private void ExecuteDateSelectionThisWeek(object obj)
        {
            if (DateTime.Today > GlobalClass.CurFiscalYear.EndDate)
            {
                return;
            }
            DATE1 = DateTime.Today.Subtract(new TimeSpan(7, 0, 0, 0));
            DATE2 = DateTime.Today;
        }
        /// <summary>
        /// Starts at the fiscal year's begin date and ends today, or at the fiscal end date when
        /// that is already past. For example, a year that ended last month ends the range on its
        /// EndDate.
        /// </summary>
        private void ExecuteDateSelectionThisYear(object obj)
        {
            DATE1 = GlobalClass.CurFiscalYear.BeginDate;
            DATE2 = GlobalClass.CurFiscalYear.EndDate >= DateTime.Today ? DateTime.Today : GlobalClass.CurFiscalYear.EndDate;
        }

        /// <summary>
        /// Uses the same fiscal year guard as the week selection and ends the range today.
        /// </summary>
        private void ExecuteDateSelectionThisMonth(object obj)
        {
            if (DateTime.Today > GlobalClass.CurFiscalYear.EndDate) { return; }
            // This takes the first day of this month.
            DATE1 = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            DATE2 = DateTime.Today;
        }

        /// <summary>
        /// A line can be added only after a product was loaded into the editor, its quantity is
        /// positive and its Mcode is not already in the details. The editor object itself is added
        /// and then replaced with a new one, so later typing cannot change the added row. Clearing
        /// SelectedItemMcode does not reload a product.
        /// </summary>
        private void ExecuteAdd(object obj)
        {
            if (Requisition_DetailObj.Item == null)
            {
                return;
            }
            if (Requisition_DetailObj.Quantity <= 0)
            {
                MessageBox.Show("Please provide valid Quantity");
                return;
            }

            if (RequisitionObj.Requisition_Details.Any(item => item.Mcode == Requisition_DetailObj.Mcode))
            {
                MessageBox.Show("Item " + " is already in the Table below", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
           
            RequisitionObj.Requisition_Details.Add(Requisition_DetailObj);
            Requisition_DetailObj = new Requisition_Detail();
            SelectedItemMcode = null;
        }

        /// <summary>
        /// Setting the code runs changeItemEvent, which fills the unit and barcode from the
        /// product; the row's own unit, quantity and barcode are then copied over them. If the
        /// row's code equals the current SelectedItemMcode, the setter returns early and only those
        /// three fields change. The row leaves the grid and returns only through Add.
        /// </summary>
        private void ExecuteGridDoubleClickEvent(object obj)
        {
            Requisition_Detail curDetail = GParse.CopyPropertyValues(selectedReqDetails, new Requisition_Detail()) as Requisition_Detail;


            SelectedItemMcode = curDetail.Mcode;
            Requisition_DetailObj.Unit = curDetail.Unit;
            Requisition_DetailObj.Quantity = curDetail.Quantity;
            Requisition_DetailObj.Bcode = curDetail.Bcode;
           
            RequisitionObj.Requisition_Details.Remove(selectedReqDetails);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Resets the screen to an empty requisition from the user's warehouse and sets the
        /// visibility flags the opposite way to NewMethod.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            RequisitionObj = new Requisition
            {
                Requisition_Details = new ObservableCollection<Requisition_Detail>()
            };
            Requisition_DetailObj = new Requisition_Detail();
            RequisitionObj.FromWarehouse = GlobalClass.CurUser.userWarehouse;
            SelectedItemMcode = null;
            TVisibility = false;
            CVisibility = true;
            return false;
        }
        /// <summary>
        /// Runs only after a Yes answer. A status of "ok" from the data layer clears the screen
        /// through the inherited undo; any other status shows the returned result.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("You are about to delete current Requisition." +
                "Once you Delete you cannot recover it back. Do you want to proceed?", "Delete Data", MessageBoxButton.YesNo, MessageBoxImage.Question)
                != MessageBoxResult.Yes) return;

            FunctionResponse fr = reda.deleteRequitions(RequisitionObj.ReqId);
            if (fr.status == "ok")
            {
                MessageBox.Show("Requisition is Deleted Successfully...");
                ExecuteUndo(null);
            }
            else
            {
                MessageBox.Show(fr.result.ToString());
            }
        }
        /// <summary>
        /// Prints the current requisition id as a TransferIn report for the current division and
        /// fiscal year, then clears the screen whatever the print did.
        /// </summary>
        public override void PrintMethod(object obj)
        {

            PrintRdlcHelper.PrintRdlTIBill(RequisitionObj.ReqId.ToString(), GlobalClass.DIVISION, GlobalClass.CurFiscalYear.PhiscalID, "", "", VoucherTypeEnum.TransferIn, true, "Invoice", "");

            UndoMethod(null);
        }
        /// <summary>
        /// Needs a non-zero ReqId already set on the header. When the header query returns rows,
        /// the first one replaces RequisitionObj and gets the fetched details. Each detail's Item
        /// is matched from ItemList by MCODE and stays null when no match exists. An empty result
        /// leaves the screen unchanged.
        /// </summary>
        public override void LoadMethod(object obj)
        {
            if (RequisitionObj == null || RequisitionObj.ReqId == 0) { return; }
            var curRequisition = reda.GetRequisition(RequisitionObj.ReqId);
            if (curRequisition != null && curRequisition.Any())
            {
                var curRequisition_Details = reda.GetRequisitionDetails(RequisitionObj.ReqId);
                RequisitionObj = curRequisition.FirstOrDefault();
                RequisitionObj.Requisition_Details = new ObservableCollection<Requisition_Detail>(curRequisition_Details);

                foreach (Requisition_Detail curdetail in RequisitionObj.Requisition_Details)
                {
                    curdetail.Item = ItemList.FirstOrDefault(x => x.MCODE == curdetail.Mcode);
                }
                SetAction(ButtonAction.Selected);
            }
        }

        public override void NewMethod(object obj)
        {
            try
            {
                // Flips the visibility flags the opposite way to UndoMethod.
                TVisibility = true;
                CVisibility = false;
                RequisitionObj = new Requisition() { Requisition_Details = new ObservableCollection<Requisition_Detail>(), TDate = DateTime.Today, Exp_DeliveryDate = DateTime.Today };
                Requisition_DetailObj = new Requisition_Detail();
                // Shows a preview id. FromWarehouse comes from GlobalClass.CurWarehouse here,
                // while UndoMethod and the constructor use the user's warehouse.
                RequisitionObj.ReqId= GetNewReqId();
                RequisitionObj.FromWarehouse = GlobalClass.CurWarehouse;
                RequisitionObj.FromDivision = GlobalClass.DIVISION;
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message);
            }

        }
      
        /// <summary>
        /// Asks for confirmation first, then checks, in order, for at least one line, a source
        /// division, a destination division and a destination warehouse; the first missing one
        /// stops the save with a message.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (MessageBox.Show("You are about to Save the Requisition. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

            if (RequisitionObj == null || RequisitionObj.Requisition_Details == null || RequisitionObj.Requisition_Details.Count <= 0)
            {
                MessageBox.Show("Please add an Item.", "Requisition Save", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (string.IsNullOrEmpty(RequisitionObj.FromDivision))
            {
                MessageBox.Show("Please select a Division");
                return;
            }
            if (string.IsNullOrEmpty(RequisitionObj.ToDivision))
            {
                MessageBox.Show("Please select To Division");
                return;
            }
            if (string.IsNullOrEmpty(RequisitionObj.ToWarehouse))
            {
                MessageBox.Show("Please select To WareHouse");
                return;
            }


            try
            {
                RequisitionObj.TRNTIME = GlobalClass.ServerTime;
             
                // A new requisition fetches its id again at save time, so the saved id is the one
                // returned now, not necessarily the preview from NewMethod.
                if (_action.Mode() == ButtonAction.New)
                {
                    RequisitionObj.ReqId = GetNewReqId();
                    RequisitionObj.TUser = GlobalClass.CurUser.UNAME;

                    // Each line is stamped with the new id, approved for its full quantity by the
                    // current user at the current time, given status 0 and given empty PO, PI and
                    // issue numbers.
                    foreach (Requisition_Detail curItem in RequisitionObj.Requisition_Details)
                    {
                        curItem.ReqId = RequisitionObj.ReqId;
                        curItem.ApprovedQty = curItem.Quantity;
                        curItem.ApprovedUser = GlobalClass.CurUser.UNAME;
                        curItem.Status = 0;
                        curItem.ApprovedDate = DateTime.Now;

                        curItem.PONumber = "";
                        curItem.PINumber = "";
                        curItem.IssueNumber = "";
                    }

                    FunctionResponse fr = reda.InsertRequition(RequisitionObj);
                    if (fr.status == "ok")
                    {
                        MessageBox.Show("Requisition is Saved Sucessfully On Requisition Id :" + RequisitionObj.ReqId.ToString());
                        ExecuteUndo(null);
                    }
                    else
                    {
                        MessageBox.Show(fr.result.ToString());
                    }
                }
                else if (_action == ButtonAction.Edit)
                {
                    RequisitionObj.TUser = GlobalClass.CurUser.UNAME;
                    foreach (Requisition_Detail curItem in RequisitionObj.Requisition_Details)
                    {
                        curItem.ReqId = RequisitionObj.ReqId;
                        curItem.ApprovedQty = curItem.Quantity;
                    }
                    FunctionResponse fr = reda.UpdateRequition(RequisitionObj);
                    if (fr.status == "ok")
                    {
                        MessageBox.Show("Requisition is Updated Sucessfully...");
                        ExecuteUndo(null);
                    }
                    else
                    {
                        MessageBox.Show(fr.result.ToString());

                    }

                }

            }
            catch (Exception exe)
            {

                MessageBox.Show(exe.Message);
            }
        }
        int GetNewReqId()
        {
            return reda.GetNewReqId(); 
        }
        /// <summary>
        /// Import works only in New mode, so the imported lines belong to a requisition that has
        /// not been saved yet; any exception during import is shown as a message.
        /// </summary>
        private void ExecuteExcelImportEvent(object obj)
        {
            try
            {
                if (_action.Mode() != ButtonAction.New)
                {
                    MessageBox.Show("Please create new Id By Clicking New And Then Import the file...");
                    return;
                }
                convertDataTableToObsCollection();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Returns null when the dialog is cancelled. Otherwise the chosen file is opened
        /// read-only, its first row becomes column names and only the first sheet is returned. Read
        /// errors reach the caller's catch.
        /// </summary>
        private DataTable getExcelDataToDataTable()
        {
            DataTable dt = new DataTable();

            ///Uses ExcelDataReader Nuget
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".xlsx"; // Required file extension 
            dlg.Filter = "(.xlsx)|*.xlsx|All Files(*.*)|*.*"; // Optional file extensions

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                using (var stream = File.Open(dlg.FileName, FileMode.Open, FileAccess.Read))
                {

                    // Auto-detect format, supports:
                    //  - Binary Excel files (2.0-2003 format; *.xls)
                    //  - OpenXml Excel files (2007 format; *.xlsx)
                    using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                    {
                        var result2 = reader.AsDataSet(new ExcelDataSetConfiguration
                        {
                            ConfigureDataTable = _ => new ExcelDataTableConfiguration { UseHeaderRow = true }
                        });

                        // The result of each spreadsheet is in result.Tables
                        dt = result2.Tables[0];
                    }
                }
                return dt;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Needs a QUANTITY column and at least one of BARCODE or MENUCODE. For each row, a barcode
        /// is looked up through the data layer first, and MENUCODE is matched against ItemList when
        /// the barcode is empty or unknown. For example, a row with an empty BARCODE, MENUCODE A1
        /// and QUANTITY 5 falls back to the ItemList entry with MENUCODE A1.
        /// </summary>
        void convertDataTableToObsCollection()
        {
            DataTable dt = getExcelDataToDataTable();
            if (dt == null)
            { return; }

            DataColumnCollection dtc = dt.Columns;
            if (!dtc.Contains("BARCODE") && !dtc.Contains("MENUCODE"))
            {
                MessageBox.Show("Invalid Excel File.Must contain MENUCODE Or BARCODE Column And QUANTITY Column");
                return;
            }
            if (!dtc.Contains("QUANTITY"))
            {
                MessageBox.Show("Invalid Excel File.Must contain QUANTITY Column");
                return;
            }

            ObservableCollection<Requisition_Detail> tempList = new ObservableCollection<Requisition_Detail>(dt.AsEnumerable().Select(i =>
            {
                Requisition_Detail qd = new Requisition_Detail();
                // Starts as a blank Product so a barcode hit can fill it field by field.
                Product curItem=new Product();
                decimal Qty;
                if (dtc.Contains("BARCODE"))
                {
                    if (string.IsNullOrEmpty(i["BARCODE"].ToString()))
                    {
                        curItem= null;
                    }
                    else
                    {
                        var curMcode = reda.getItemFromBarcode(i["BARCODE"].ToString());
                        if (curMcode == null) { 
                            curItem = null; }
                        else
                        {
                            curItem.BARCODE = curMcode.BCODE;
                            curItem.BASEUNIT = curMcode.UNIT; curItem.MCODE = curMcode.MCODE; curItem.MENUCODE = curMcode.MENUCODE; curItem.DESCA = curMcode.DESCA;
                        }
                    }
                    ///if menucode or barcode not found or no barcode is attached in that product
                    if (curItem == null && dtc.Contains("MENUCODE"))
                    {
                        curItem = ItemList.FirstOrDefault(item => item.MENUCODE == i["MENUCODE"].ToString());
                    }
                }
                else if (dtc.Contains("MENUCODE"))
                {
                    curItem = ItemList.FirstOrDefault(item => item.MENUCODE == i["MENUCODE"].ToString());
                }

              

                // A blank or non-numeric quantity makes Convert throw, which aborts the whole
                // import and shows the message.
                Qty = Convert.ToDecimal(i["QUANTITY"]);
               
                // Rows with no product or a quantity of zero or less become empty details, which
                // the filter below drops.
                if (curItem == null || Qty <=0)
                {
                    return new Requisition_Detail();
                }

                qd.Item = curItem;

                qd.Bcode = curItem.BARCODE;
                qd.Mcode = curItem.MCODE;
                qd.Bcode = curItem.BARCODE;
                qd.Unit = curItem.BASEUNIT;
                qd.ApprovedQty = Qty;
                qd.Quantity = Qty;

                return qd;
            }));

            // Only rows that resolved to a product are kept, and they replace every line already
            // on the screen; repeated items are not merged.
            if (tempList != null)
                RequisitionObj.Requisition_Details = new ObservableCollection<Requisition_Detail>(tempList.Where(item => item.Item != null));
        }

        /// <summary>
        /// Opens the reorder popup without blocking and passes it this view model, so its load,
        /// percentage, clear and OK buttons run the commands here.
        /// </summary>
        private void ExecuteOpenCommand(object obj)
        {

           
            PopUpRequisition popupRequisitionWindow = new PopUpRequisition(this);
            popupRequisitionWindow.Show();
           

        }
        /// <summary>
        /// Keeps the header and replaces its lines. Each row with ROQTY above 0 and a non-null
        /// MCODE becomes a line filled from its product, approved now by the current user. For
        /// example, rows with ROQTY 5, 0 and 2 give two lines.
        /// </summary>
        private void ExecuteokCommand(object obj)
        {
            // Nothing has been loaded yet, so there is nothing to take.
            if (popupRequisitionEntryList == null) return;

            RequisitionObj.Requisition_Details = new ObservableCollection<Requisition_Detail>();
            _tempList2 = new ObservableCollection<Requisition_Detail>();
            foreach (dynamic item1 in popupRequisitionEntryList)
            {
                if (item1.ROQTY > 0 && item1.MCODE != null)
                {
                    var curP = new Product(item1.MCODE);
                    Requisition_Detail curItem = new Requisition_Detail
                    {
                        ReqId = RequisitionObj.ReqId,
                        Bcode = curP.BARCODE,
                        Desca = curP.DESCA,
                        MenuCode = curP.MENUCODE,
                        Unit = curP.BASEUNIT,
                        Quantity = item1.ROQTY,
                        ApprovedDate = DateTime.Now,
                        ApprovedUser = GlobalClass.CurUser.UNAME,
                        Mcode = item1.MCODE


                    };
                    _tempList2.Add(curItem);
                }
            }
            RequisitionObj.Requisition_Details = _tempList2;

            int count = 0;
            // Numbers the lines from 1 in list order; the pre-increment makes the first SNo 1.
            RequisitionObj.Requisition_Details.ToList().ForEach(x => x.SNo = ++count);
        }

        /// <summary>
        /// Closes the current requisition under the current user's name through the static
        /// data-layer call, then clears the screen. Errors show the innermost exception's message.
        /// </summary>
        private void ExecuteCloseRequisitionCommand(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(RequisitionObj.ReqId.ToString()))
                {
                    MessageBox.Show("Please select Requisition .", "Requisition Close", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                RequisitionEntryDataAccess.CloseRequisition(RequisitionObj.ReqId.ToString(), GlobalClass.CurUser.UNAME);
                MessageBox.Show("Requisition is closed successfully.", "Requisition Close", MessageBoxButton.OK, MessageBoxImage.Information);
                UndoMethod(null);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        #endregion

        #endregion
        #region Hidden
        #endregion
    }
}
