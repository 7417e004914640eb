/*
 * Drives a stock conversion voucher in which one master item goes out of stock and component items
 * come in, all kept as rows of TrnMainBaseModelObj.ProdList. The master is chosen through
 * SelectedMasterItem and built in MasterTrnProdObj. Components are built in TrnProdObj and added
 * by ExecuteAdd, or generated from a recipe by LoadReceipe, and each is tagged with the master's
 * code in MasterMCode. AddDisassemblyItemToProdList adds the master row only when its AMOUNT
 * equals the total AMOUNT of its components. SaveMethod checks each component's master is listed
 * and each master balances, then orders every master after its components; LoadVoucher rebuilds
 * the MasterMCode links from that order.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using POS.ViewModel.Utilities;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Uses the entry state of the base view model (TrnProdObj, productObj, SelectedProduct,
    /// SelectedAltUnit, BARCODE, FocusedElement) for the component row, and adds the master-item
    /// side and the pairing rules between master and components.
    /// </summary>
    public class NewStockConversionViewModel : Library.ucEntryPartViewModel, ITrnmainBaseModel
    {
        #region properties

        /// <summary>
        /// Bound to the view; ExecuteAdd sets it false after a component is added, and it returns
        /// to true when a master row is added or the form is undone.
        /// </summary>
        private bool _EnableDisassemblyItem = false;

        public bool EnableDisassemblyItem
        {
            get { return _EnableDisassemblyItem; }
            set
            {
                _EnableDisassemblyItem = value;
                OnPropertyChanged("EnableDisassemblyItem");
            }
        }
        /// <summary>
        /// The master row being entered: the item taken apart, whose out quantity (AltQty, RealQty)
        /// and AMOUNT its components must match. It is replaced with a fresh TrnProd after each
        /// master is added.
        /// </summary>
        private TrnProd _MasterTrnProdObj;

        public TrnProd MasterTrnProdObj
        {
            get { return _MasterTrnProdObj; }
            set
            {
                _MasterTrnProdObj = value;
                OnPropertyChanged("MasterTrnProdObj");
            }
        }

        /// <summary>
        /// SelectedMasterItem assigns this field directly and raises the MasterItem notice itself
        /// once MasterTrnProdObj has been filled.
        /// </summary>
        internal Product _MasterItem;

        public Product MasterItem
        {
            get { return _MasterItem; }
            set
            {
                _MasterItem = value;
                OnPropertyChanged("MasterItem");
            }
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand instance.
        /// </summary>
        public RelayCommand LoadReceipeCommad
        {
            get { return new RelayCommand(LoadReceipe); }
        }

        public RelayCommand AddDisassemblyProduct
        {
            // CanAddDisassemblyItem decides whether this command is enabled, so the button stays
            // off until the master has a positive quantity and its components roughly balance it.
            get { return new RelayCommand(AddDisassemblyItemToProdList, CanAddDisassemblyItem); }
        }
        private AlternateUnit _MasterItemAltUnit;

        public AlternateUnit MasterItemAltUnit
        {
            get { return _MasterItemAltUnit; }
            set
            {
                _MasterItemAltUnit = value;
                OnPropertyChanged("MasterItemAltUnit");
                // Assigning null only raises the notice; the master row keeps the unit values it
                // already had.
                if (value != null)
                {
                    if (MasterTrnProdObj == null) MasterTrnProdObj = new TrnProd();
                    if (MasterTrnProdObj.unitQty == null)
                        MasterTrnProdObj.unitQty = new UnitAndQty();
                    // MasterItem must already be set when a non-null unit arrives, since its
                    // BASEUNIT is read here; SelectedMasterItem assigns _MasterItem before picking
                    // the unit.
                    MasterTrnProdObj.unitQty.BaseUnit = MasterItem.BASEUNIT;
                    MasterTrnProdObj.unitQty.ConversionFactor = _MasterItemAltUnit.CONFACTOR;
                    MasterTrnProdObj.unitQty.Unit = _MasterItemAltUnit.ALTUNIT;
                    MasterTrnProdObj.unitQty.Rate = _MasterItemAltUnit.PRATE;
                    MasterTrnProdObj.ALTUNIT = _MasterItemAltUnit.ALTUNIT;
                    // PRATE on the alternate unit is per alternate unit, so dividing by CONFACTOR
                    // gives the base-unit rate: 120 per box with CONFACTOR 12 gives 10, stored in
                    // both REALRATE and PRATE.
                    MasterTrnProdObj.REALRATE = MasterTrnProdObj.PRATE = _MasterItemAltUnit.PRATE / _MasterItemAltUnit.CONFACTOR;
                    MasterTrnProdObj.UNIT = MasterItem.BASEUNIT;
                }

            }
        }

        /// <summary>
        /// To hold the totalled remaining rate of disassembled prod. remaining rate = masterprod.rate 
        /// </summary>
        public decimal RateForDisassembledProdAdd { set; get; }

        /// <summary>
        /// A public field beside the property; writing it directly skips all the loading done by
        /// the setter.
        /// </summary>
        public string _SelectedMasterItem;

        public string SelectedMasterItem
        {
            get
            {
                return _SelectedMasterItem;
            }
            set
            {
                // Assigning the same code again does no reload; it only raises a notice and
                // returns.
                if (_SelectedMasterItem == value)
                {
                    OnPropertyChanged("SelectedProduct");
                    return;
                }
                // The item counts as already used only when it is both an item code in the list
                // and the master of listed components. The reset is queued on the dispatcher and
                // the setter stops there.
                if (TrnMainBaseModelObj.ProdList.Any(x => x.MCODE == value) && TrnMainBaseModelObj.ProdList.Any(x => x.MasterMCode == value))
                {
                    MessageBox.Show("Item is already selected", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                    _SelectedMasterItem = null;
                    MasterItem = null;
                    // The queued action runs after this setter has returned; its
                    // SelectedMasterItem = null goes through the setter again, and the master row
                    // is replaced and set back to the user's warehouse.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MasterTrnProdObj = new TrnProd();
                        MasterItem = null;
                        SelectedMasterItem = null;
                        OnPropertyChanged("SelectedMasterItem");
                        MasterItemAltUnit = null;
                        MasterTrnProdObj.WAREHOUSE = GlobalClass.CurUser.userWarehouse;
                    }));
                    return;
                }
                _SelectedMasterItem = value;
                if (value != null)
                {
                    if (MasterTrnProdObj == null) MasterTrnProdObj = new TrnProd();
                    // The quantities already typed on the master row are saved here and written
                    // back below only when positive, so choosing another item keeps an entered
                    // quantity.
                    decimal altqty = MasterTrnProdObj.ALTQTY_IN;
                    decimal rlqty = MasterTrnProdObj.AltQty;
                    _MasterItem = new Product(value, true);
                    MasterTrnProdObj.Product = _MasterItem;
                    MasterTrnProdObj.ALTRATE = _MasterItem.AlternateUnits?.FirstOrDefault()?.PRATE ?? 0;
                    // The unit flagged ISDEFAULT == 1 wins, else the first one; the
                    // MasterItemAltUnit setter then copies unit, factor and base-unit rate onto
                    // the master row.
                    if (_MasterItem.AlternateUnits != null && _MasterItem.AlternateUnits.Count > 0)
                        MasterItemAltUnit = _MasterItem.AlternateUnits.FirstOrDefault(x => x.ISDEFAULT == 1) ?? _MasterItem.AlternateUnits.FirstOrDefault();
                    // Clears batch data so no batch chosen for a previous item stays on the row.
                    MasterTrnProdObj.BatchDetails = null;
                    MasterTrnProdObj.BATCH = null;
                    if (rlqty > 0) MasterTrnProdObj.AltQty = rlqty;
                    if (altqty > 0) MasterTrnProdObj.ALTQTY_IN = altqty;
                    OnPropertyChanged("MasterItem");
                    MasterTrnProdObj.OnPropertyChanged("ALTRATE");

                    isVehicle = false;
                    // The item's barcodes come back as JSON and are read into selection rows.
                    string jsontext = new VehicleDataAccess().GetBarcodeListJson(value);
                    List<Models.BarcodeSelectModel> blst = JsonConvert.DeserializeObject<List<Models.BarcodeSelectModel>>(jsontext);
                    // One barcode, or barcode details turned off, picks the first barcode without
                    // asking. An empty list leaves the barcode unset.
                    if (GlobalSetting.GblEnableBarcodeDetails == 0 || blst.Count == 1)
                    {
                        MasterItem.BARCODE = blst.FirstOrDefault()?.BCODE;
                    }
                    else if (blst.Count > 1 && !blst.Any(x => x.BCODE == MasterTrnProdObj.BC))
                    {
                        // PRateVisible is true only for voucher types in PRateVouchers; in that
                        // case the rate shown in the dialog is copied back as ALTRATESTR.
                        var obj = new ChooseItemViewModel<Models.BarcodeSelectModel>(blst) { PRATE = MasterItem.PRATE_A, PRateVisible = TransactionValidator.PRateVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType) };
                        var dlg = new IMS_POS.UserInterfaces.Dialog.ItemChooseDialog(false) { Title = "Barcode Selection", DataContext = obj };
                        bool? chk = dlg.ShowDialog();
                        // Cancelling returns before BC is set and before the SelectedMasterItem
                        // notice, although _SelectedMasterItem and the product have already
                        // changed.
                        if (chk.Value)
                        {
                            var getselected = obj.SelectedItem;
                            MasterItem.BARCODE = getselected.BCODE;
                            if (GlobalSetting.GblEnableBarcodeDetails == 1)
                            {
                                MasterItem.COLOR = getselected.COLOR ?? string.Empty;
                                MasterItem.SIZE = getselected.SIZE ?? string.Empty;
                            }
                            // The chosen barcode's quantity goes to the in-quantity text in Out
                            // mode and to the out-quantity text in any other mode.
                            if (FormInventoryMode.Equals("Out", StringComparison.CurrentCultureIgnoreCase))
                            {
                                MasterTrnProdObj.ALTQTY_INSTR = getselected.Quantity.ToString();
                            }
                            else
                            {
                                MasterTrnProdObj.AltQtyStr = getselected.Quantity.ToString();
                            }
                            if (TransactionValidator.PRateVouchers.Any(x => x == TrnMainBaseModelObj.VoucherType))
                            {
                                MasterTrnProdObj.ALTRATESTR = obj.PRATE.ToString();
                            }
                        }
                        else return;
                    }
                    // BC follows MasterItem.BARCODE; with barcode details on and an empty list
                    // neither branch above runs, so the product's own barcode value is kept.
                    MasterTrnProdObj.BC = MasterItem.BARCODE;
                }
                OnPropertyChanged("SelectedMasterItem");
            }
        }



        /// <summary>
        /// Total base-unit quantity coming in, the sum of REALQTY_IN over all rows, recomputed
        /// after each add.
        /// </summary>
        private decimal _TotalInQty;

        public decimal TotalInQty
        {
            get { return _TotalInQty; }
            set
            {
                _TotalInQty = value;
                OnPropertyChanged("TotalInQty");
            }
        }

        /// <summary>
        /// Total base-unit quantity going out, the sum of RealQty over all rows.
        /// </summary>
        private decimal _TotalOutQty;

        public decimal TotalOutQty
        {
            get { return _TotalOutQty; }
            set
            {
                _TotalOutQty = value;
                OnPropertyChanged("TotalOutQty");
            }
        }

        /// <summary>
        /// The grid row picked for editing; ExecuteGridLoad moves it back into the entry fields.
        /// </summary>
        private TrnProd _SelectedTrnProd;

        public TrnProd SelectedTrnProd
        {
            get { return _SelectedTrnProd; }
            set
            {
                _SelectedTrnProd = value;
                OnPropertyChanged("SelectedTrnProd");
            }
        }
        #endregion

        /// <summary>
        /// The master row starts in the current warehouse when WarehouseList has it, otherwise in
        /// the first listed warehouse, or null when the list is empty.
        /// </summary>
        public NewStockConversionViewModel(VoucherTypeEnum vType) : base(vType)
        {
            this.JournalType = vType;
            this.Voucherprefix = GlobalClass.GetVoucherDefaultPrefix(vType);
            ProductList = GetItemlist();
            this.AddCommand = new RelayCommand(ExecuteAdd);
            MasterTrnProdObj = new TrnProd();
            MasterTrnProdObj.WAREHOUSE = (WarehouseList.Any(x => x.NAME == GlobalClass.CurWarehouse)) ? GlobalClass.CurWarehouse : WarehouseList.FirstOrDefault()?.NAME;
        }

        /// <summary>
        /// Clears the voucher to an empty conversion; outside Edit mode the voucher number is also
        /// cleared, so an edited voucher keeps its number. Always returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.ConversionStock);
            if (this._action != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            TrnProdObj = new TrnProd();
            MasterTrnProdObj = new TrnProd();
            MasterItem = null;
            TrnProdObj.WAREHOUSE = GlobalClass.CurUser.userWarehouse;
            SelectedMasterItem = null;
            MasterItemAltUnit = null;
            MasterTrnProdObj.WAREHOUSE = GlobalClass.CurUser.userWarehouse;
            SelectedProduct = null;
            SelectedAltUnit = null;
            BARCODE = null;
            TotalInQty = 0;
            TotalOutQty = 0;
            // Turns the disassembly item control back on for the next master.
            EnableDisassemblyItem = true;
            return false;
        }

        /// <summary>
        /// Offers items with PTYPE below 10 whose DISCONTINUE is 0 or 2; any other DISCONTINUE
        /// value hides the item.
        /// </summary>
        public override ObservableCollection<Item> GetItemlist()
        {
            return new ObservableCollection<Item>(StaticCollection.ItemList.Where(x => x.PTYPE < 10 && new byte[] { 0, 2 }.Any(y => y == x.DISCONTINUE)));
        }

        #region Commands


        /// <summary>
        /// Adds the selected component item to the product list
        /// </summary>
        /// <param name="obj"></param>

        public virtual void ExecuteAdd(object obj)
        {
            if (TrnProdObj == null) return;
            // Refuses the component when the master AMOUNT would fall below the amounts already
            // linked to it plus this row: master 1000, linked 700, new 400 gives 1100, so it is
            // refused. It runs before the item-code check.
            if (MasterTrnProdObj.AMOUNT < TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == MasterTrnProdObj.MCODE).Sum(x => x.AMOUNT) + TrnProdObj.AMOUNT)
            {
                MessageBox.Show("Seleted item Rate exceeds Disassembled item rate.", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (string.IsNullOrEmpty(TrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }

            if (string.IsNullOrEmpty(TrnProdObj.WAREHOUSE))
            {
                MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error);
                FocusedElement = (short)FocusElements.warehouse;
                return;
            }
            // A duplicate is the same item code in the same unit as SelectedAltUnit; the same item
            // in another unit may be added. The code compared is productObj's, not TrnProdObj's.
            if (TrnMainBaseModelObj.ProdList.Any(item => item.MCODE == productObj.MCODE) && TrnMainBaseModelObj.ProdList.Where(item => item.MCODE == productObj.MCODE).Any(i => i.UNIT == SelectedAltUnit.ALTUNIT))

            {
                MessageBox.Show("Item  is already in the Table below", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Error);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }
            if (!ValidBatch(TrnProdObj))
                return;

            // Barcode detail rows for the item, narrowed to BARCODE when one is set; only the
            // first row's colour and size are used.
            var chk = GetBarcodeWiseItem(TrnProdObj.MCODE, BARCODE);
            TrnProdObj.VoucherType = VoucherTypeEnum.ConversionStock;
            // Converts the chosen unit to base units: 3 boxes with factor 12 at 120 a box gives
            // REALQTY_IN 36 and REALRATE 10.
            TrnProdObj.REALQTY_IN = TrnProdObj.ALTQTY_IN * TrnProdObj.unitQty.ConversionFactor;
            TrnProdObj.REALRATE = TrnProdObj.ALTRATE / TrnProdObj.unitQty.ConversionFactor;
            TrnProdObj.Quantity = TrnProdObj.REALQTY_IN;
            TrnProdObj.RATE = TrnProdObj.REALRATE;
            // This link is what SaveMethod, CanAddDisassemblyItem and AddDisassemblyItemToProdList
            // sum AMOUNT over.
            TrnProdObj.MasterMCode = MasterTrnProdObj.MCODE;
            TrnProdObj.COLOR = chk.FirstOrDefault()?.COLOR;
            TrnProdObj.SIZE = chk.FirstOrDefault()?.SIZE;
            TrnProdObj.QUANTITY2 = SelectedAltUnit.CONFACTOR;
            // A new row takes the next serial; a row reloaded from the grid keeps its nonzero SNO,
            // so it is appended and every row is renumbered 1 to n in list order.
            if (TrnProdObj.SNO == 0)
            {
                TrnProdObj.SNO = TrnMainBaseModelObj.GetSno();
                TrnMainBaseModelObj.ProdList.Add(TrnProdObj);
            }
            else
            {
                int count = 0;
                TrnMainBaseModelObj.ProdList.Add(TrnProdObj);
                TrnMainBaseModelObj.ProdList.ForEach(x => x.SNO = 0);
                TrnMainBaseModelObj.ProdList.ForEach(x => x.SNO = ++count);
            }
            // Lowers the remaining-rate total by this component's rate; ExecuteGridLoad adds it
            // back when the row is taken out for editing.
            RateForDisassembledProdAdd -= TrnProdObj.ALTRATE;
            base.GetMultiWarehousePerTransactionSetting(TrnMainBaseModelObj.ProdList, TrnProdObj.WAREHOUSE);
            TotalInQty = TrnMainBaseModelObj.ProdList.Sum(x => x.REALQTY_IN);
            TotalOutQty = TrnMainBaseModelObj.ProdList.Sum(x => x.RealQty);

            // The entry row is reset but keeps its warehouse, so the next component starts in the
            // same one.
            string warehouse_In = TrnProdObj.WAREHOUSE;
            TrnProdObj = new TrnProd();
            productObj = new Product();
            BARCODE = null;
            SelectedProduct = null;
            TrnProdObj.WAREHOUSE = warehouse_In;
            productObj.WHOUSE = warehouse_In;
            TrnMainBaseModelObj.ReCalculateBill();
            // Stays false until a master row is added or the form is undone.
            EnableDisassemblyItem = false;
            FocusedElement = (short)FocusElements.ItemCode;
        }

        /// <summary>
        /// Enabled only for a master row with positive out quantity whose components' total AMOUNT
        /// is within AmountValidationLimit of the master's: limit 0.5, master 1000, components
        /// 999.7 differ by 0.3, so it is enabled.
        /// </summary>
        public bool CanAddDisassemblyItem(object obj)
        {
            if (MasterTrnProdObj == null) return false;
            if (MasterTrnProdObj.AltQty <= 0) return false;
            if (Math.Abs(TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == MasterTrnProdObj.MCODE).Sum(x => x.AMOUNT) - MasterTrnProdObj.AMOUNT) > GlobalSetting.AmountValidationLimit)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends the master row once its components balance it, then resets the master fields for
        /// the next conversion. LoadReceipe calls it too and checks afterwards whether the master
        /// made it into the list.
        /// </summary>
        public void AddDisassemblyItemToProdList(object obj)
        {
            if (MasterTrnProdObj == null) return;
            if (string.IsNullOrEmpty(MasterTrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }
           
            // This needs exact equality, so a gap within AmountValidationLimit enables the button
            // yet is refused here.
            if (MasterTrnProdObj.AMOUNT != TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == MasterTrnProdObj.MCODE).Sum(x => x.AMOUNT))
            {
                MessageBox.Show("Disassembly item amount and selected items total amount is not equal. ", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Needs MasterItem and MasterItemAltUnit set; the same item in the same unit may
            // appear only once.
            if (TrnMainBaseModelObj.ProdList.Any(item => item.MCODE == MasterItem.MCODE) && TrnMainBaseModelObj.ProdList.Where(item => item.MCODE == MasterItem.MCODE).Any(i => i.UNIT == MasterItemAltUnit.ALTUNIT))

            {
                MessageBox.Show("Item  is already in the Table below", "Duplicate Data", MessageBoxButton.OK, MessageBoxImage.Error);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }
            var getcolorsize = GetBarcodeWiseItem(MasterTrnProdObj.MCODE, MasterTrnProdObj.BC);
            MasterTrnProdObj.VoucherType = VoucherTypeEnum.ConversionStock;
            MasterTrnProdObj.COLOR = getcolorsize.FirstOrDefault()?.COLOR;
            MasterTrnProdObj.SIZE = getcolorsize.FirstOrDefault()?.SIZE;
            // Converts the master to base units the same way as components: AltQty 2 with factor 6
            // gives RealQty 12.
            MasterTrnProdObj.RealQty = MasterTrnProdObj.AltQty * MasterTrnProdObj.unitQty.ConversionFactor;
            MasterTrnProdObj.REALRATE = MasterTrnProdObj.ALTRATE / MasterTrnProdObj.unitQty.ConversionFactor;
            MasterTrnProdObj.Quantity = MasterTrnProdObj.RealQty;
            MasterTrnProdObj.RATE = MasterTrnProdObj.REALRATE;
            // NETAMOUNT is the sum of the rows linked to this master.
            MasterTrnProdObj.NETAMOUNT = TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == MasterTrnProdObj.MCODE).Sum(x => x.AMOUNT);
            // The manufacturing date is taken from the transaction date.
            MasterTrnProdObj.MFGDATE = TrnMainBaseModelObj.TRNDATE;
            MasterTrnProdObj.QUANTITY2 = MasterItemAltUnit.CONFACTOR;
            // The master is appended after its components and takes the next serial.
            MasterTrnProdObj.SNO = TrnMainBaseModelObj.GetSno();
            TrnMainBaseModelObj.ProdList.Add(MasterTrnProdObj);
            string warehouse_In = MasterTrnProdObj.WAREHOUSE;
            base.GetMultiWarehousePerTransactionSetting(TrnMainBaseModelObj.ProdList, MasterTrnProdObj.WAREHOUSE);
            TotalInQty = TrnMainBaseModelObj.ProdList.Sum(x => x.REALQTY_IN);
            TotalOutQty = TrnMainBaseModelObj.ProdList.Sum(x => x.RealQty);
            // TOTAMNT sums AMOUNT over every row, masters and components alike.
            TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT); ;
            FocusedElement = (short)FocusElements.ItemCode;
            MasterTrnProdObj = new TrnProd();
            MasterTrnProdObj.WAREHOUSE = warehouse_In;
            SelectedMasterItem = null;
            MasterItemAltUnit = null;
            MasterItem = null;
            // A new master may now be chosen.
            EnableDisassemblyItem = true;
        }

        protected bool ValidBatch(TrnProd prod)
        {
            // Refuses only in New mode, when a batch is chosen and its STOCK is below AltQty; rows
            // without batch details and edits pass.
            if (prod.BatchDetails != null && prod.BatchDetails.STOCK < prod.AltQty && _action.Mode() == ButtonAction.New)
            {
                MessageBox.Show("Entered Quantity exceeds Stock Qty for selected batch.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }


        /// <summary>
        /// To load Varient wise item or load other component list form Recipe and Varient wise item  selection to UI
        /// </summary>
        /// <param name="obj"> object </param>
        private void LoadReceipe(object obj)
        {
            // The warehouse checked here and copied to every recipe row is the component entry
            // row's, not the master's.
            if (TrnProdObj == null) return;
            if (string.IsNullOrEmpty(MasterTrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }
            if (MasterTrnProdObj.AltQty <= 0)
            {
                MessageBox.Show("Please enter the valid Quantity for the item", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.quantity;
                return;
            }
            if (string.IsNullOrEmpty(TrnProdObj.WAREHOUSE))
            {
                MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error);
                FocusedElement = (short)FocusElements.warehouse;
                return;
            }
            // Recipe rows for the master; each gives RMCODE, QTY per unit of master, BASEUNIT,
            // CostRatio, RATE and descriptions.
            var ReceipeData = new ReceipeDataAccess().GetReceipe(MasterTrnProdObj.MCODE, 0);
            // One choice row per recipe component, carrying the master's code and barcode, for the
            // variant dialog.
            var data = ReceipeData.Select(x => new { MCODE = MasterTrnProdObj.MCODE, BARCODE = MasterTrnProdObj.BC, RMCODE = x.RMCODE });
            List<VarientWiseItem> ReceipeItemList = VarientWisePopup(data, ReceipeData);
            // Null means the variant choice was left incomplete, so nothing is added.
            if (ReceipeItemList == null) return;

            var addedProds = new List<TrnProd>();
            foreach (var item in ReceipeData)
            {
                TrnProd prod = new TrnProd();
                prod.MCODE = item.RMCODE;
                prod.UNIT = item.BASEUNIT;
                prod.ALTUNIT = item.BASEUNIT;
                // Rate is the master's CRATE times the recipe CostRatio, or PRATE times it when
                // CRATE is not positive: CRATE 0, PRATE 500 and CostRatio 0.3 give 150.
                prod.RATE = (MasterTrnProdObj.CRATE > 0) ? MasterTrnProdObj.CRATE * item.CostRatio : MasterTrnProdObj.PRATE * item.CostRatio;
                prod.ALTRATE = (MasterTrnProdObj.CRATE > 0) ? MasterTrnProdObj.CRATE * item.CostRatio : MasterTrnProdObj.PRATE * item.CostRatio;
                prod.REALRATE = (MasterTrnProdObj.CRATE > 0) ? MasterTrnProdObj.CRATE * item.CostRatio : MasterTrnProdObj.PRATE * item.CostRatio;
                // In both branches below this quantity is replaced by one based on the master's
                // AltQty.
                prod.Quantity = item.QTY * TrnProdObj.Quantity;
                prod.WAREHOUSE = TrnProdObj.WAREHOUSE;
                prod.ITEMDESC = item.DESCA;
                prod.MENUCODE = item.MENUCODE;
                prod.VoucherType = VoucherTypeEnum.ConversionStock;
                // Recipe rows are in base units, so the factor is 1 and alternate and base
                // quantities match.
                prod.unitQty = new UnitAndQty()
                {
                    ConversionFactor = 1,
                    Unit = item.BASEUNIT,
                    Rate = item.RATE,
                    BaseUnit = item.BASEUNIT,
                    BaseRate = item.RATE,
                };
                // When the same item and unit is already listed, that row's quantities grow and no
                // new row is made; its AMOUNT, link and barcode stay. An existing 5 in plus QTY 2
                // times AltQty 3 gives 11.
                if (TrnMainBaseModelObj.ProdList.Any(x => x.MCODE == prod.MCODE && x.ALTUNIT == prod.ALTUNIT))
                {
                    var tp = TrnMainBaseModelObj.ProdList.FirstOrDefault(x => x.MCODE == prod.MCODE && x.ALTUNIT == prod.ALTUNIT);
                    prod.ALTQTY_IN = item.QTY * MasterTrnProdObj.AltQty;
                    tp.REALQTY_IN = tp.REALQTY_IN + prod.ALTQTY_IN * prod.unitQty.ConversionFactor;
                    tp.Quantity = tp.Quantity + prod.ALTQTY_IN * prod.unitQty.ConversionFactor;
                    tp.ALTQTY_IN = tp.ALTQTY_IN + prod.ALTQTY_IN;
                }
                else
                {
                    // QTY is per unit of master, so the in quantity scales with AltQty: QTY 2 and
                    // AltQty 3 give 6.
                    prod.ALTQTY_IN = item.QTY * MasterTrnProdObj.AltQty;
                    prod.REALQTY_IN = prod.ALTQTY_IN * prod.unitQty.ConversionFactor;
                    prod.Quantity = prod.REALQTY_IN;
                    // Colour, barcode and size come from the variant row with the same RMCODE,
                    // built from these same recipe rows.
                    prod.COLOR = ReceipeItemList.FirstOrDefault(x => x.RMCODE == item.RMCODE).COLOR;
                    prod.BC = ReceipeItemList.FirstOrDefault(x => x.RMCODE == item.RMCODE).BC;
                    prod.SIZE = ReceipeItemList.FirstOrDefault(x => x.RMCODE == item.RMCODE).SIZE;
                    // AMOUNT is the rate times the master's AltQty: 150 and 3 give 450, whatever
                    // the recipe QTY.
                    prod.AMOUNT = prod.RATE * MasterTrnProdObj.AltQty;
                    prod.NETAMOUNT = prod.AMOUNT;
                    prod.MasterMCode = MasterTrnProdObj.MCODE;
                    prod.SNO = TrnMainBaseModelObj.GetSno();
                    TrnMainBaseModelObj.ProdList.Add(prod);
                    // Only new rows are tracked, so they can be taken back out if the master is
                    // refused.
                    addedProds.Add(prod);
                }
            }

            // Kept because AddDisassemblyItemToProdList replaces MasterTrnProdObj when it
            // succeeds.
            var masterProd = MasterTrnProdObj;
            AddDisassemblyItemToProdList(null);
            // If the master was refused (unequal amounts, duplicate or no code), the rows created
            // here are removed; quantities merged into rows already listed stay merged.
            if (!TrnMainBaseModelObj.ProdList.Contains(masterProd))
                addedProds.ForEach(x => TrnMainBaseModelObj.ProdList.Remove(x));
            // All three entry rows are reset and keep the component entry warehouse.
            TrnProdObj = new TrnProd { WAREHOUSE = TrnProdObj.WAREHOUSE };
            productObj = new Product { WHOUSE = TrnProdObj.WAREHOUSE };
            MasterTrnProdObj = new TrnProd { WAREHOUSE = TrnProdObj.WAREHOUSE };
            BARCODE = null;
            SelectedProduct = null;
            FocusedElement = (short)FocusElements.ItemCode;
            MasterItemAltUnit = null;

        }

        #endregion Commands

        #region Methods      

        public override void SaveMethod(object obj)
        {
            // Each component's master code must appear as an MCODE somewhere in the list.
            foreach (var item in TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode != null))
            {
                if (!TrnMainBaseModelObj.ProdList.Any(x => x.MCODE == item.MasterMCode))
                {
                    MessageBox.Show("Disassembly item for item " + item.ITEMDESC + " is not added. ", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            // A master with no components totals 0, so it passes only when its AMOUNT is 0.
            foreach (var item in TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == null))
            {
                if (item.AMOUNT != TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == item.MCODE).Sum(x => x.AMOUNT))
                {
                    MessageBox.Show("Disassembly item amount and selected items total amount is not equal. ", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data",
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            try
            {
                // The division and warehouse checks run only after the user confirms.
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.DIVISION))
                {
                    MessageBox.Show("Please select the division ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The warehouse checked is the master entry row's, which keeps the last master's
                // warehouse after each add.
                if (string.IsNullOrEmpty(MasterTrnProdObj.WAREHOUSE))
                {
                    MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    FocusedElement = (short)FocusElements.warehouse;
                    return;
                }
                // Each master is saved after its own components, so LoadVoucher finds it again.
                var masters = TrnMainBaseModelObj.ProdList.Where(x => x.MasterMCode == null).Select(x => x.MCODE).ToList();
                // Sorts by the position of the master code (a component uses MasterMCode, a master
                // its own MCODE), then false before true, so components precede their master:
                // masters A and B give A's parts, A, B's parts, B.
                TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>(TrnMainBaseModelObj.ProdList.OrderBy(x => masters.IndexOf(x.MasterMCode ?? x.MCODE)).ThenBy(x => x.MasterMCode == null));
                TrnmainSaveAndLoad trnsave = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                // Only product rows are saved through TrnmainSaveAndLoad here; DoSaveTran is off.
                trnsave.DoSaveProd = true;
                trnsave.DoSaveTran = false;
                CommonValuesForSaveTrnmain();
                // TRNMODE is set after CommonValuesForSaveTrnmain, so it is the value saved.
                TrnMainBaseModelObj.TRNMODE = "Disassemble";
                FunctionResponse fr = trnsave.SaveData("");
                // Any status other than "ok" shows the returned result as a message.
                if (fr.status == "ok")
                {
                    SetAction(ButtonAction.None, null);
                    voucharList = null;
                    MessageBox.Show("Records are saved sucessfully...");
                }
                else
                {
                    MessageBox.Show(fr.result.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs after success, failure, an exception and the early returns inside try,
                // removing the current master entry row if it is in the list.
                if (TrnMainBaseModelObj.ProdList?.Count > 0)
                    TrnMainBaseModelObj.ProdList.Remove(MasterTrnProdObj);
            }
        }

        /// <summary>
        /// A loaded conversion's components (in quantity) point to the master (out quantity) saved
        /// after them again, so Edit + Save balances each master against its own components.
        /// </summary>
        public override bool LoadVoucher()
        {
            if (!base.LoadVoucher()) return false;
            string master = null;
            // Walking from the end, each row with RealQty above 0 becomes the current master and
            // earlier rows link to it: P1, P2, M1, P3, M2 gives P3 to M2 and P1, P2 to M1. Rows
            // after the last master get null; master rows keep their own link.
            foreach (TrnProd prod in TrnMainBaseModelObj.ProdList.Reverse())
            {
                if (prod.RealQty > 0) master = prod.MCODE;
                else prod.MasterMCode = master;
            }
            return true;
        }

        /// <summary>
        /// Fills the variant rows with recipe quantity times the master's AltQty and their barcode
        /// detail rows, and shows the dialog only when barcode details are on. Returns null if any
        /// row lacks colour or size, else copies BARCODE into BC.
        /// </summary>
        public List<VarientWiseItem> VarientWisePopup(IEnumerable<object> data, IEnumerable<dynamic> receipe)
        {
            try
            {
                Controls.wVareintWiseItemChooseDialog obj = new Controls.wVareintWiseItemChooseDialog();
                VarientWiseItemChoice varient = new Utilities.VarientWiseItemChoice(data, obj);
                obj.DataContext = varient;
                foreach (var item in varient.VarientWiseItemList)
                {
                    // receipe is dynamic, so the RMCODE match and QTY are resolved at run time.
                    item.Quantity = receipe.FirstOrDefault(x => x.RMCODE == item.RMCODE).QTY * MasterTrnProdObj.AltQty;
                    item.BarCodeWiseItemList = GetBarcodeWiseItem(item.RMCODE);
                }

                if (GlobalSetting.GblEnableBarcodeDetails == 1)
                    obj.ShowDialog();
                // With barcode details off no dialog opens, so the rows pass only if colour and
                // size are already filled.
                if (varient.VarientWiseItemList.Any(x => x.COLOR == null || x.SIZE == null))
                {
                    MessageBox.Show("Please select Barcode for all the given items.", "Varientwise Choice Item", MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }
                foreach (var item in varient.VarientWiseItemList)
                {
                    item.BC = item.BARCODE;
                }
                return varient.VarientWiseItemList.ToList();
            }
            catch (Exception ex)
            {
                // Rethrows with only the message; the original exception type and stack trace are
                // not carried.
                throw new Exception(ex.Message);
            }
        }

        public IEnumerable<VarientWiseItem> GetBarcodeWiseItem(string MCODE, string BARCODE = null)
        {
            try
            {
                // Reads BARCODE_DETAIL rows for one item, passing MCODE and BARCODE as query
                // parameters.
                using (IDbConnection con = new System.Data.SqlClient.SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    string query = "Select MCODE,BARCODE, SIZE, COLOR from BARCODE_DETAIL where MCODE = @MCODE";
                    if (BARCODE != null)
                        query += " AND BARCODE= @BARCODE";
                    // Dapper's Query buffers results by default, so the rows are read before the
                    // using block disposes the connection.
                    return con.Query<VarientWiseItem>(query, new { MCODE = MCODE, BARCODE = BARCODE });
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion Methods

        /// <summary>
        /// Moves a grid row back into the entry fields for editing and removes it from the list:
        /// rows with an in quantity go to the component entry, rows with an out quantity become the
        /// master again.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (SelectedTrnProd == null) return;
            if (SelectedTrnProd.MasterMCode != null)
            {
                // Refuses a component unless its MasterMCode is the master now being entered, so
                // once its master row has been added its components cannot be taken back out.
                if (!TrnMainBaseModelObj.ProdList.Any(x => x.MCODE != SelectedTrnProd.MasterMCode) || SelectedTrnProd.MasterMCode != MasterTrnProdObj.MCODE)
                {
                    MessageBox.Show("Selected Product Disassembley Item is already added so it cannot be loaded.", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            if (SelectedTrnProd.ALTQTY_IN > 0)
            {
                // The row is copied into a new TrnProd, so the entry fields do not hold the object
                // removed from the list.
                TrnProdObj = GParse.CopyPropertyValues(SelectedTrnProd, new TrnProd()) as TrnProd;
                SelectedProduct = SelectedTrnProd.MCODE;
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == SelectedTrnProd.ALTUNIT).FirstOrDefault();
                // The row's rate, quantities and barcode are copied again after SelectedProduct
                // and SelectedAltUnit are set, so its own values end up in the entry fields.
                TrnProdObj.ALTRATE = SelectedTrnProd.ALTRATE;
                TrnProdObj.RATE = TrnProdObj.REALRATE = SelectedTrnProd.REALRATE;
                TrnProdObj.ALTQTY_IN = SelectedTrnProd.ALTQTY_IN;
                TrnProdObj.ALTQTY_INSTR = SelectedTrnProd.ALTQTY_INSTR;
                // Writes the backing field and raises the notice by hand, bypassing the BARCODE
                // property setter.
                _BARCODE = SelectedTrnProd.BC;
                // Adds the row's rate back to the remaining total that ExecuteAdd lowered.
                RateForDisassembledProdAdd += SelectedTrnProd.ALTRATE;
                OnPropertyChanged("BARCODE");
                TrnMainBaseModelObj.ProdList.Remove(SelectedTrnProd);
            }
            else if (SelectedTrnProd.AltQty > 0)
            {

                MasterTrnProdObj = GParse.CopyPropertyValues(SelectedTrnProd, new TrnProd()) as TrnProd;
                // Removed before SelectedMasterItem is set, so the duplicate check there does not
                // find it; the setter keeps the copied AltQty because it is positive.
                TrnMainBaseModelObj.ProdList.Remove(SelectedTrnProd);
                SelectedMasterItem = MasterTrnProdObj.MCODE;
                // Restores the master's unit from the row's ALTUNIT among the item's alternate
                // units.
                MasterItemAltUnit = MasterItem.AlternateUnits.Where(x => x.ALTUNIT == MasterTrnProdObj.ALTUNIT).FirstOrDefault();

            }
            // Totals are recalculated once the row has left the list.
            TrnMainBaseModelObj.ReCalculateBill();
        }
        #region NotMapping enums
        /// <summary>
        /// Values assigned to FocusedElement to tell the view which input to focus after a message.
        /// </summary>
        public enum FocusElements
        {
            SettlementNo = 1,
            RefNo = 2,
            ItemCode = 3,
            barcode = 4,
            settlementmode = 5,
            quantity = 6,
            warehouse = 7,
            unit = 8,
            rate = 9
        }
        #endregion

    }
}
