/*
 * A view model for a stock settlement entry screen. The selected settlement mode's DECREASE flag
 * decides which quantity pair item lines use: 0 uses the inward fields ALTQTY_IN/REALQTY_IN, and 1
 * uses the outward fields AltQty/RealQty. Changing the mode sets FormInventoryMode, moves every
 * existing line's quantity to the matching pair and recalculates the bill. Lines come in three
 * ways: singly through ExecuteAdd, from a CSV import, or by expanding a recipe item (PTYPE 10)
 * into its raw materials, merging with matching lines. Saving writes product lines only and stores
 * the mode's DESCRIPTION in TRNMODE, which LoadVoucher uses to select the mode again.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using static ImsPosLibraryCore.Helper.GlobalClass;
using static POS.ViewModel.StockSettlementEntryViewModel;

namespace POS.ViewModel
{
    public class StockSettlementEntryViewModel : ucEntryPartViewModel, ITrnmainBaseModel
    {
        /// <summary>
        /// These values are cast to short and assigned to FocusedElement, moving focus to the field
        /// a failed check refers to.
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
            rate = 9,
        }

        private TSettlementMode _SelectedSettlementMode;
        /// <summary>
        /// SelectedSettlementMode
        /// </summary>
        public TSettlementMode SelectedSettlementMode
        {
            get { return _SelectedSettlementMode; }
            // Every assignment reruns OnSettlementModeChange, even when the same mode is assigned
            // again, so quantities are re-sorted and the bill is recalculated each time.
            set { _SelectedSettlementMode = value; OnPropertyChanged("SelectedSettlementMode"); OnSettlementModeChange(); }
        }

        private TrnProd _selectedTrnProd;
        public TrnProd SelectedTrnProd
        {
            get { return _selectedTrnProd; }
            set { _selectedTrnProd = value; OnPropertyChanged("selectedTrnProd"); }

        }

        private ObservableCollection<TSettlementMode> _SettlementModeList;
        public ObservableCollection<TSettlementMode> SettlementModeList
        {
            get
            {
                // The static list is copied on the first read only, so the default mode picked in
                // the constructor is the first entry of StaticCollection.SettlementModeList.
                if (_SettlementModeList == null)
                {
                    _SettlementModeList = new ObservableCollection<TSettlementMode>(ImsPosLibraryCore.Helper.StaticCollection.SettlementModeList);
                }
                return _SettlementModeList;
            }
            set
            {
                _SettlementModeList = value;
                OnPropertyChanged("SettlementModeList");
            }
        }
        public RelayCommand LoadReceipeCommad
        {
            get
            {
                // Each read of the property builds a new RelayCommand bound to LoadReceipe.
                return new RelayCommand(LoadReceipe);
            }
        }


        public StockSettlementEntryViewModel(VoucherTypeEnum vType) : base(vType)
        {
            JournalType = vType;
            Voucherprefix = GetVoucherDefaultPrefix(vType);
            AddCommand = new RelayCommand(ExecuteAdd);
            // With an empty list the mode stays null. The null checks in LoadReceipe, ExecuteAdd,
            // SaveMethod and ExecuteImport then stop those actions until a mode is chosen.
            if (SettlementModeList != null && SettlementModeList.Count > 0)
            {
                SelectedSettlementMode = SettlementModeList[0];

            }
        }

        /// <summary>
        /// Moves the selected grid line back into the entry fields for editing. It copies the line
        /// into TrnProdObj and restores its product, unit and barcode. It then copies the quantity
        /// pair for the current mode and removes the line from ProdList, so the line only returns
        /// if it is added again.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (SelectedTrnProd != null)
            {
                TrnProdObj = GParse.CopyPropertyValues(SelectedTrnProd, new TrnProd()) as TrnProd;
                SelectedProduct = TrnProdObj.MCODE;
                // The result is null when no alternate unit of the product has the line's UNIT.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == SelectedTrnProd.UNIT).FirstOrDefault();
                // The backing field is written directly and the change is announced by hand below,
                // so the BARCODE setter does not run here.
                _BARCODE = SelectedTrnProd.BC;
                if (this.SelectedSettlementMode.DECREASE == 0)
                {
                    TrnProdObj.ALTQTY_IN = SelectedTrnProd.ALTQTY_IN;
                    TrnProdObj.ALTQTY_INSTR = SelectedTrnProd.ALTQTY_INSTR;
                }
                else
                {
                    TrnProdObj.AltQty = SelectedTrnProd.AltQty;
                    TrnProdObj.AltQtyStr = SelectedTrnProd.AltQtyStr;
                }
                OnPropertyChanged("BARCODE");
                TrnMainBaseModelObj.ProdList.Remove(SelectedTrnProd);
            }
        }
        /// <summary>
        /// A mode with DECREASE 1 gives "Out"; any other value, or a null mode, gives "In". For
        /// example, a line with AltQty 5 and CONFACTOR 12, on switching to DECREASE 0, ends with
        /// ALTQTY_IN 5, REALQTY_IN 60, and AltQty and RealQty both 0. A line already on the correct
        /// side keeps its values, because its other side is 0 and fails the &gt; 0 test.
        /// </summary>
        void OnSettlementModeChange()
        {
            this.FormInventoryMode = SelectedSettlementMode?.DECREASE == 1 ? "Out" : "In";
            OnPropertyChanged("FormInventoryMode");
            foreach (TrnProd item in TrnMainBaseModelObj.ProdList)
            {
                if (this.SelectedSettlementMode.DECREASE == 0)
                {
                    if (item.AltQty > 0)
                    {
                        item.ALTQTY_IN = item.AltQty;
                        item.REALQTY_IN = item.ALTQTY_IN * item.CONFACTOR;
                        item.AltQty = 0;
                        item.RealQty = 0;
                    }
                }
                else if (item.ALTQTY_IN > 0)
                {
                    item.AltQty = item.ALTQTY_IN;
                    item.RealQty = item.AltQty * item.CONFACTOR;
                    item.ALTQTY_IN = 0;
                    item.REALQTY_IN = 0;
                }
            }

            // Totals are recomputed once after all lines have been moved.
            TrnMainBaseModelObj.ReCalculateBill();

        }

        /// <summary>
        /// Expands the entered recipe item into raw-material lines. It checks the item code, mode,
        /// quantity for the mode's side, warehouse and PTYPE 10, stopping at the first failure.
        /// Each row from GetReceipe becomes a line in the material's base unit with a conversion
        /// factor of 1. The recipe item itself is never added to ProdList.
        /// </summary>
        private void LoadReceipe(object obj)
        {
            if (TrnProdObj == null) return;
            if (string.IsNullOrEmpty(TrnProdObj.MCODE))
            {
                MessageBox.Show("please select the item first to add...", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.ItemCode;
                return;
            }

            if (this.SelectedSettlementMode == null)
            {
                MessageBox.Show("Please select the Settlement mode ", "Alert Message");
                this.FocusedElement = (short)FocusElements.settlementmode;
                return;
            }

            if ((this.SelectedSettlementMode.DECREASE == 0 && TrnProdObj.ALTQTY_IN <= 0) || (this.SelectedSettlementMode.DECREASE == 1 && TrnProdObj.AltQty <= 0))
            {
                MessageBox.Show("Please enter the valid Quantity for the item", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.quantity;
                return;
            }
            if (string.IsNullOrEmpty(TrnProdObj.WAREHOUSE))
            {

                MessageBox.Show("Please select the warehouse from the list", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = (short)FocusElements.warehouse;
                return;
            }



            if (productObj.PTYPE != 10)
            {
                MessageBox.Show("Selected Item is not Receipe Item", "Stock Settlement Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }


            ReceipeDataAccess dataAccess = new ReceipeDataAccess();

            // The item code selects the recipe; 0 is passed as the second argument.
            IEnumerable<ReceipeProd> recProds = dataAccess.GetReceipe(TrnProdObj.MCODE, 0);

            foreach (ReceipeProd recProd in recProds)
            {
                TrnProd prod = new TrnProd();

                prod.MCODE = recProd.RMCODE;
                prod.UNIT = recProd.BASEUNIT;
                prod.ALTUNIT = recProd.BASEUNIT;
                prod.RATE = recProd.RATE;
                prod.ALTRATE = recProd.RATE;
                prod.REALRATE = recProd.RATE;
                // This Quantity is overwritten in both branches below: in the new-line branch, and
                // in the merge branch, where prod is never added.
                prod.Quantity = (recProd.QTY * TrnProdObj.Quantity);
                prod.WAREHOUSE = TrnProdObj.WAREHOUSE;
                prod.ITEMDESC = recProd.DESCA;
                prod.MENUCODE = recProd.MENUCODE;
                prod.VoucherType = VoucherTypeEnum.StockSettlement;
                prod.unitQty = new UnitAndQty
                {
                    ConversionFactor = 1,
                    Unit = recProd.BASEUNIT,
                    Rate = recProd.RATE,
                    BaseUnit = recProd.BASEUNIT,
                    BaseRate = recProd.RATE
                };

                // p1 is the same object as prod, not a copy.
                var p1 = prod;
                // A material merges only when an existing line has the same MCODE and ALTUNIT.
                // Here ALTUNIT is the base unit, so a line for the same material in another unit
                // gets a separate line.
                if (TrnMainBaseModelObj.ProdList.Any(x => x.MCODE == p1.MCODE && x.ALTUNIT == p1.ALTUNIT))
                {
                    var newProd = TrnMainBaseModelObj.ProdList.FirstOrDefault(x => x.MCODE == p1.MCODE && x.ALTUNIT == p1.ALTUNIT);
                    // When merging, p1's quantity fields are set here from the recipe quantity, and
                    // those amounts are added to the existing line.
                    if (this.SelectedSettlementMode.DECREASE == 0)
                    {
                        p1.ALTQTY_IN = recProd.QTY * TrnProdObj.ALTQTY_IN;
                        p1.REALQTY_IN = p1.ALTQTY_IN * p1.unitQty.ConversionFactor;
                        // Worked example: recipe QTY 2 and entered ALTQTY_IN 3 give p1.ALTQTY_IN
                        // 6, and with factor 1 REALQTY_IN 6. The existing line then gains 6 in
                        // REALQTY_IN, Quantity and ALTQTY_IN. The factor used is the recipe unit's
                        // 1, not the existing line's CONFACTOR.
                        newProd.REALQTY_IN += p1.ALTQTY_IN * p1.unitQty.ConversionFactor;
                        newProd.Quantity += p1.REALQTY_IN;
                        newProd.ALTQTY_IN += p1.ALTQTY_IN;

                    }
                    else
                    {
                        p1.AltQty = recProd.QTY * TrnProdObj.AltQty;
                        p1.RealQty = p1.AltQty * p1.unitQty.ConversionFactor;
                        // Outward counterpart of the merge above, adding to RealQty, Quantity and
                        // AltQty.
                        newProd.RealQty += p1.AltQty * p1.unitQty.ConversionFactor;
                        newProd.Quantity += p1.RealQty;
                        newProd.AltQty += p1.AltQty;

                    }
                }
                else
                {

                    if (this.SelectedSettlementMode.DECREASE == 0)
                    {

                        prod.ALTQTY_IN = recProd.QTY * TrnProdObj.ALTQTY_IN;
                        prod.REALQTY_IN = prod.ALTQTY_IN * prod.unitQty.ConversionFactor;
                        prod.Quantity = prod.REALQTY_IN;
                    }
                    else
                    {
                        prod.AltQty = recProd.QTY * TrnProdObj.AltQty;
                        prod.RealQty = prod.AltQty * prod.unitQty.ConversionFactor;
                        prod.Quantity = prod.RealQty;
                    }


                    // The serial number is taken before the line joins ProdList.
                    prod.SNO = TrnMainBaseModelObj.GetSno();
                    TrnMainBaseModelObj.ProdList.Add(prod);



                }

                // Runs after each recipe row, so the bill is recalculated once per material.
                TrnMainBaseModelObj.ReCalculateBill();

            }

            // Clears the entry for the next item but keeps the warehouse on both the new TrnProd
            // and the new Product, then returns focus to the item code.
            var p = new TrnProd();
            p.WAREHOUSE = TrnProdObj.WAREHOUSE;

            TrnProdObj = p;
            var pp = new Product();
            pp.WHOUSE = TrnProdObj.WAREHOUSE;
            productObj = pp;
            BARCODE = null;
            SelectedProduct = null;
            this.FocusedElement = (short)FocusElements.ItemCode;
        }

        /// <summary>
        /// Adds the mode and side-specific quantity checks before the base add. For example, with
        /// DECREASE 0 an entry with ALTQTY_IN 0 is rejected even if AltQty is set. A DECREASE value
        /// other than 0 or 1 passes the quantity check.
        /// </summary>
        protected override void ExecuteAdd(object obj)
        {
            if (this.SelectedSettlementMode == null)
            {
                MessageBox.Show("Please select the Settlement mode ", "Alert Message");
                this.FocusedElement = (short)FocusElements.settlementmode;
                return;
            }

            if ((this.SelectedSettlementMode.DECREASE == 0 && TrnProdObj.ALTQTY_IN <= 0) || (this.SelectedSettlementMode.DECREASE == 1 && TrnProdObj.AltQty <= 0))
            {
                MessageBox.Show("Please enter the valid Quantity for the item", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                FocusedElement = (short)FocusElements.quantity;
                return;
            }

            base.ExecuteAdd(obj);

        }
        public override bool UndoMethod(object obj)
        {

            // Replacing the whole model drops every entered line and header value.
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.StockSettlement);


            // In Edit mode the voucher number is kept, so undoing an edit stays on the same
            // voucher.
            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }


            TrnProdObj = new TrnProd();
            SetWarehouse(TrnProdObj);
            SelectedProduct = null;
            SelectedAltUnit = null;
            BARCODE = null;
            return false;
        }
        /// <summary>
        /// The checks run in order: confirmation, division, then mode. Any refusal returns before
        /// anything is saved.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (MessageBox.Show("You are about to save current operation. Do you want to proceed?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            if (string.IsNullOrEmpty(TrnMainBaseModelObj.DIVISION))
            {
                MessageBox.Show("Please select the division ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (this.SelectedSettlementMode == null)
            {
                MessageBox.Show("Please select the settlement mode to proceed...");
                FocusedElement = (short)FocusElements.settlementmode;
                return;
            }


            TrnmainSaveAndLoad saveAndLoad = new TrnmainSaveAndLoad(this.TrnMainBaseModelObj);
            // Only product lines are written; DoSaveTran is off.
            saveAndLoad.DoSaveProd = true;
            saveAndLoad.DoSaveTran = false;
            CommonValuesForSaveTrnmain();

            // Set after CommonValuesForSaveTrnmain and before SaveData. LoadVoucher finds the mode
            // by this description, so descriptions must stay unique in the mode list.
            TrnMainBaseModelObj.TRNMODE = SelectedSettlementMode.DESCRIPTION;

            FunctionResponse response = saveAndLoad.SaveData();

            if (response.status == "ok")
            {
                SetAction(ButtonAction.VoucherView);

                // On success the screen switches to voucher view and voucharList is cleared,
                // before the print prompt.
                voucharList = null;
                if (MessageBox.Show(" The Records are successfully saved. Do you want to Print the Document ?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    PrintMethod(null);
                }
            }
            else
            {
                // On failure the action is not changed and response.result is shown as text.
                MessageBox.Show(response.result.ToString(), ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }
        public override bool LoadVoucher()
        {
            try
            {
                if (base.LoadVoucher())
                {
                    if (!string.IsNullOrEmpty(TrnMainBaseModelObj.TRNMODE))
                    {
                        // Single throws when zero or several modes share the stored description.
                        // The catch then shows the message and returns false, even though the base
                        // load succeeded.
                        SelectedSettlementMode = SettlementModeList.Single(x => x.DESCRIPTION == TrnMainBaseModelObj.TRNMODE);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, ImsPosLibraryCore.Helper.GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        protected override void ExecuteImport(object obj)
        {
            // Import is only allowed for a new voucher with a mode already selected.
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import... ", "ALERT");
                return;
            }

            if (this.SelectedSettlementMode == null)
            {
                MessageBox.Show("Please select set ..", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            DataTable table = CsvToDataTable.getExcelDataToDataTable();
            // The flag passed along is true only for a decreasing mode.
            this.convertDataTableToObsCollection(table, SelectedSettlementMode.DECREASE == 1);


        }

    }
}
