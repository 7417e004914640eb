/*
 * Drives a sales order entry screen. It loads the voucher list through PurchaseOrderDataAccess,
 * lets the user edit product rows held in TrnMainBaseModelObj.ProdList, and saves or posts the
 * order through TrnmainSaveAndLoad. A missing party stops a save, and POST equal to 1 blocks
 * posting, editing and deleting. After a successful save or post the screen returns to the Init
 * action, and after a delete it is reset through UndoMethod. LoadVoucher and forUndo both work on
 * customerList, checking or removing discontinued accounts.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class SalesOrderEntryViewModel : Library.ucEntryPartViewModel
    {
        /// <summary>
        /// Built in the constructor from the global connection string and used to list vouchers,
        /// delete orders and check sales status.
        /// </summary>
        public PurchaseOrderDataAccess poda;
        private TrnProd _selectedTrnProd;


        public TrnProd selectedTrnProd
        {
            get
            {
                return _selectedTrnProd;
            }

            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged(nameof(selectedTrnProd));
            }

        }
        private ObservableCollection<TAcList> _customerList;
        public ObservableCollection<TAcList> customerList
        {
            get
            {
                // On first read the list is filled with a new collection built from
                // StaticCollection.CustomerList, so removals touch only this screen's collection;
                // setting it to null makes the next read rebuild it.
                return _customerList ?? (_customerList = new ObservableCollection<TAcList>(StaticCollection.CustomerList));
            }

            set
            {
                _customerList = value;
                OnPropertyChanged(nameof(customerList));
            }
        }

        public RelayCommand browseCommand { get; set; }

        public SalesOrderEntryViewModel(VoucherTypeEnum type) : base(type)
        {
            // poda and JournalType must both be set before GetVoucherList runs, because that call
            // reads both.
            poda = new PurchaseOrderDataAccess { ConnString = GlobalClass.TConnectionString };
            JournalType = type;
            voucharList = GetVoucherList();

            AddCommand = new RelayCommand(ExecuteAdd);
            TrnMainBaseModelObj.IsWholesale = GlobalSetting.OnlyWholesaleRateInBackend == 1;
        }

        /// <summary>
        /// Moves the selected row back into the entry fields. A copy becomes TrnProdObj, the
        /// product, unit, discount and barcode are restored, and the original row is removed from
        /// ProdList, so the copy being edited is the only version left.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                TrnProdObj = selectedTrnProd.CopyPropertyValues(new TrnProd()) as TrnProd;
                if (TrnProdObj == null) return;
                SelectedProduct = TrnProdObj.MCODE;
                // Matches on ALTUNIT and yields null when the product has no alternate unit of
                // that name.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
                ExecuteGridLoadForDiscount(selectedTrnProd);
                // Sets the backing field directly, so the BARCODE setter's own code is bypassed
                // and only the change notification is raised.
                _BARCODE = selectedTrnProd.BC;
                OnPropertyChanged(nameof(BARCODE));
                // Rate and alternate quantity are reapplied after the product and unit assignments
                // above, so the row's own values end up in TrnProdObj.
                TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;
                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
            }
        }
        /// <summary>
        /// Import needs New mode and a chosen party (TRNAC). Otherwise it warns, moves focus to the
        /// customer field when the party is missing, and never reaches base.ExecuteImport.
        /// </summary>
        protected override void ExecuteImport(object obj)
        {
            if (_action.Mode() != ButtonAction.New)
            {
                MessageBox.Show("Please, Click New To Import.", "IMS-POS", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            else if (string.IsNullOrEmpty(TrnMainBaseModelObj.TRNAC))
            {
                MessageBox.Show("Please select the supplier to import.", "IMS-POS", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                FocusedElement = (short)FocusElements.customers;
                return;
            }

            base.ExecuteImport(obj);
        }

        public ObservableCollection<object> GetVoucherList()
        {
            return poda.GetVoucherList(JournalType).ToObservableCollection();
        }
        /// <summary>
        /// Replaces the header with a fresh SalesOrder model, clears the entry state, and always
        /// returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.SalesOrder, "");
            forUndo();
            return false;
        }
        public void forUndo()
        {
            // In Edit mode the voucher number is kept; in any other mode vn and VnString are
            // cleared.
            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            SelectedProduct = null;
            BARCODE = null;
            SelectedAltUnit = null;
            TrnMainBaseModelObj.ProdList.Clear();
            TrnProdObj = new TrnProd();

            EntryPanelEnabled = false;
            FocusedElement = (short)FocusElements.Voucher;

            customerList?.RemoveDiscontinuedAccount();
        }
        public override void SaveMethod(object obj)
        {
            try
            {
                // Only a null TRNAC stops the save here.
                if (TrnMainBaseModelObj.TRNAC == null)
                {
                    MessageBox.Show("Please select the party...");
                    FocusedElement = (short)FocusElements.customers;
                    return;
                }
                // Renumbers SNO from 1 in the current list order, so rows left as 1, 3, 4 after a
                // removal are saved as 1, 2, 3.
                var i = 0;
                foreach (var tdt in TrnMainBaseModelObj.ProdList)
                {
                    i += 1;
                    tdt.SNO = i;
                }

                CommonValuesForSaveTrnmain();
                TrnMainBaseModelObj.TRNMODE = "Cash";

                // Saves the header and product rows but not the transaction entries. A status of
                // "ok" means success; otherwise result holds the message that is shown.
                FunctionResponse res = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true, DoSaveTran = false }.SaveData("");

                if (res.status == "ok")
                {
                    if (MessageBox.Show("Records are saved successfully. Do you want to print the voucher?", "IMS - POS", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        PrintCommand.Execute(null);
                    }
                    // Returns to the initial state after the optional print and refetches the
                    // voucher list so it includes the new voucher.
                    SetAction(ButtonAction.Init, null);
                    voucharList = GetVoucherList();
                }
                else MessageBox.Show(res.result.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public override void PostMethod(object obj)
        {
            // POST equal to 1 marks a posted voucher; ExecuteEdit and DeleteMethod reject such
            // vouchers the same way.
            if (TrnMainBaseModelObj.POST == 1)
            {
                MessageBox.Show("This sales order is already posted, so it can't be posted again!", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            FunctionResponse res = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true, DoSaveTran = false }.PostData();

            if (res.status == "ok")
            {
                MessageBox.Show("Voucher Posted successfully.", "IMS - POS", MessageBoxButton.OK, MessageBoxImage.Information);
                SetAction(ButtonAction.Init, null);
            }
            else MessageBox.Show(res.result.ToString());

        }
        protected override void ExecuteEdit(object obj)
        {
            if (TrnMainBaseModelObj.POST == 1)
            {
                MessageBox.Show("This sales order is already posted so it can't be edited!", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            base.SetAction(ButtonAction.Edit, obj);
        }
        public override void DeleteMethod(object obj)
        {
            if (TrnMainBaseModelObj.POST == 1)
            {
                MessageBox.Show("This sales post is already posted so it can't be deleted!", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The user confirms before the voucher number is checked, so a voucher with no VCHRNO
            // is abandoned silently after the prompt.
            if (MessageBox.Show("Are you sure you want to delete selected Order?", "IMS-POS", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
            if (TrnMainBaseModelObj == null || string.IsNullOrEmpty(TrnMainBaseModelObj.VCHRNO))
                return;

            try
            {
                // DeleteOrder returns 1 when the order is deleted and 2 when it is linked to other
                // transactions; any other value shows no message.
                var d = poda.DeleteOrder(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, TrnMainBaseModelObj.VoucherName);
                if (d == 1)
                {
                    MessageBox.Show("Order deleted successfully.", "IMS - POS", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Entries are read dynamically by VCHRNO. First throws when no entry matches,
                    // and the catch below shows that error.
                    voucharList.Remove(voucharList.First(x => ((dynamic)x).VCHRNO == TrnMainBaseModelObj.VCHRNO));
                    // Runs after the list removal because UndoMethod replaces TrnMainBaseModelObj,
                    // whose VCHRNO the lookup above needs.
                    UndoMethod(null);
                }
                else if (d == 2)
                {
                    MessageBox.Show("Order cannot be deleted because its already linked to other transactions.", "IMS - POS", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "IMS-POS", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        public override bool LoadVoucher()
        {
            try
            {
                // The base result is ignored; this method returns true unless an exception is
                // thrown.
                base.LoadVoucher();
                customerList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.TRNAC);
                TrnMainBaseModelObj?.OnPropertyChanged("TRNAC");
                // When CheckSalesStatus returns false for this voucher, the edit and delete
                // buttons are disabled.
                if (!poda.CheckSalesStatus(TrnMainBaseModelObj.VCHRNO))
                {
                    EditEnabled = false;
                    DeleteEnabled = false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "IMS-POS", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        /// <summary>
        /// Values are cast to short and assigned to FocusedElement to choose the control that gets
        /// focus. Their numbers do not follow the order in which they are declared.
        /// </summary>
        public enum FocusElements
        {
            Voucher = 1,
            orderdate = 5,
            itemCode = 3,
            quantity = 4,
            customers = 2,
            barcode = 6,
            Unit = 7,
            Rate = 8,
        }
    }
}
