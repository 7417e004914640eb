/*
 * A view model for the outgoing branch-transfer voucher, built on BranchTransfersViewModel. Saving
 * checks the voucher, both branches and the account settings, asks the user to confirm, and then
 * writes the voucher. It can also write mirrored transit-warehouse rows and account entries, and
 * then offers export and print. Lines can be loaded from a requisition through a modal popup:
 * picking a requisition fills popupOrderEntryList, and the OK command copies the lines that have
 * quantities into ProdList. The chosen requisition id is kept in RequisitionId, saved as
 * REFORDBILL, and read back when a voucher is loaded.
 */
#region Imports 

using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls;
using POS.Library;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

#endregion


namespace POS.ViewModel
{
    public class BranchTransferOutViewModel : BranchTransfersViewModel,IVoucherWithGatePass
    {
        #region Constructor
        public BranchTransferOutViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype)
        {
            // The requisition data access is created once per view model and reused by both the
            // requisition list and the per-requisition product lookups.
            reda = new RequisitionEntryDataAccess();
            reda.ConnString = GlobalClass.TConnectionString;
            ShowLoadByRequisition = true;
        }
        #endregion

        #region Override methods

        /// <summary>
        /// Resets the voucher to a fresh BranchTransferOut, with the sending branch (BILLTO)
        /// defaulted to the current division. It also drops the requisition link, so a later save
        /// does not carry the old REFORDBILL.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            BARCODE = null;
            Refno = null;
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.BranchTransferOut);
            TrnMainBaseModelObj.BILLTO = GlobalClass.DIVISION;
            SelectedProduct = null;
            productObj = new Product();
            selectedTrnProd = new TrnProd();
            TrnProdObj = new TrnProd();

            // Clearing this matters because SaveMethod copies RequisitionId into REFORDBILL.
            RequisitionId = null;
            FocusedElement = 1;
            SetWarehouse(TrnProdObj);
            return false;
        }

        /// <summary>
        /// Checks run in a fixed order and each failure returns before anything is written: the
        /// voucher is not yet transferred onward, the In account is set in mode 1, both branches
        /// are given and differ, and the per-branch Out account is set in mode 2 or above. Only
        /// after the user confirms are the common values filled and the save object rebuilt.
        /// </summary>
        public override void SaveMethod(object obje)
        {
            var dbAccess = new TrnmainSaveAndLoad(TrnMainBaseModelObj);

            // CheckTranByRefBill returning false blocks the save. CanExecuteEdit and
            // CanExecuteDelete rely on the same check.
            if (!dbAccess.CheckTranByRefBill())
            {
                MessageBox.Show("Voucher " + TrnMainBaseModelObj.VCHRNO +
                    " cannot be modified. Items in this voucher is already transfered to another branch.",
                    "Alert Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // When EnableAcBaseBranchTransfer is exactly 1, the global BranchTransferInAc must be
            // set. Values of 2 or more take the account per branch instead (see below).
            if (GlobalSetting.EnableAcBaseBranchTransfer == 1)
            {
                if (string.IsNullOrEmpty(GlobalSetting.BranchTransferInAc))
                {
                    MessageBox.Show(" Branch Trnasfer In Account is not configured.", "Configuration Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

            }

            if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTO))
            {
                MessageBox.Show(" Branch From should be given.",
                    "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = 19;
                return;
            }
            if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTOADD))
            {
                MessageBox.Show(" Branch To should be given.",
                    "Alert Message", MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = 20;
                return;
            }
            if (TrnMainBaseModelObj.BILLTOADD == TrnMainBaseModelObj.BILLTO)
            {
                MessageBox.Show("Invalid Entry! BranchFrom and BranchTo should not be same.", "Duplicate Data",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                FocusedElement = 19;
                return;
            }
            if (GlobalSetting.EnableAcBaseBranchTransfer >= 2)
            {
                // Takes the TransferOutAC of the division whose INITIAL matches the receiving
                // branch (BILLTOADD).
                TrnMainBaseModelObj.BranchTransferAc = DivisionList.First(x => x.INITIAL == TrnMainBaseModelObj.BILLTOADD)?.TransferOutAC;
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.BranchTransferAc))
                {
                    MessageBox.Show("Transfer Out A/C is not set for selected branch");
                    return;
                }
            }
            var confirmResult = MessageBox.Show("You are going to save the transaction. Do you want to continue?", "Branch Transfer [Save]", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (confirmResult == MessageBoxResult.No)
            {
                return;
            }
            // The save object is created again after CommonValuesForSaveTrnmain, so it wraps the
            // model with those common values already set.
            CommonValuesForSaveTrnmain();
            dbAccess = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
            dbAccess.DoSaveProd = true;
            // Links the saved voucher to the requisition it was loaded from. The value is null
            // when no requisition was used or after Undo.
            TrnMainBaseModelObj.REFORDBILL = RequisitionId;
            // In any account-based mode (1 or more), the party account is the receiving division's
            // ACID, and PrepareTranList builds the account rows that DoSaveTran then saves.
            if (GlobalSetting.EnableAcBaseBranchTransfer>=1)
            {
                TrnMainBaseModelObj.PARAC = DivisionList.First(x => x.INITIAL == TrnMainBaseModelObj.BILLTOADD).ACID;
                TrnMainBaseModelObj.PrepareTranList();
                dbAccess.DoSaveTran = true;
            }

            // For each product line, builds a matching extra row in "DefaultDeliveryWarehouse".
            // The row is flagged ADDTIONALROW = 1, and the line's quantities are swapped into the
            // opposite in/out columns.
            if (GlobalSetting.EnableTransitWareHouseInBranchTransfer == 1)
            {
                TrnMainBaseModelObj.AdditionProdList = new ObservableCollection<TrnProd>();
                foreach (var prod in TrnMainBaseModelObj.ProdList)
                {
                    var newProd=new TrnProd();
                    GlobalClass.CopyPropertyValuesOnlyPresent(prod, newProd);
                    newProd.WAREHOUSE = "DefaultDeliveryWarehouse";
                    newProd.VCHRNO = TrnMainBaseModelObj.VCHRNO;
                    newProd.DIVISION =  TrnMainBaseModelObj.DIVISION;
                    newProd.PhiscalID =  TrnMainBaseModelObj.PhiscalID;
                    newProd.REALQTY_IN = prod.RealQty;
                    newProd.ALTQTY_IN = prod.AltQty;
                    // After this, newProd.REALQTY_IN holds prod.RealQty and its out quantities are
                    // zero. The reversal below then sets RealQty and AltQty from prod's in
                    // columns.
                    newProd.RealQty = newProd.AltQty = 0;

                    ///now reversal
                    newProd.ADDTIONALROW = 1;
                    // Example: prod with RealQty 10, AltQty 10 and REALQTY_IN 0 gives a transit
                    // row with REALQTY_IN 10, ALTQTY_IN 10, RealQty 0 and AltQty 0. Goods leave
                    // the source warehouse and enter transit.
                    newProd.RealQty = prod.REALQTY_IN;
                    newProd.REALQTY_IN = prod.RealQty;
                    newProd.ALTQTY_IN = prod.AltQty;
                    newProd.AltQty = prod.ALTQTY_IN;
                    TrnMainBaseModelObj.AdditionProdList.Add(newProd);
                }


            }

            var result = dbAccess.SaveData();
            // The status comparison ignores case. On any other status, the returned result text is
            // shown and the form is left as it is.
            if (result.status.Equals("ok", StringComparison.CurrentCultureIgnoreCase))
            {
                // Runs only after a successful main save, using the same save object.
                SaveTransitClearVoucher(dbAccess);
                // Export is offered only when the database is not centralized and the receiving
                // division is not hosted on the central server.
                if (GlobalSetting.CentralizedDbMode == 0)
                {
                    if (!DivisionList.FirstOrDefault(x => x.INITIAL == TrnMainBaseModelObj.BILLTOADD).IsBranchOnCentralServer)
                    {
                        if (MessageBox.Show("The Records are successfully saved. Do you want to Export the voucher?", "Branch Transfer[Export]",
                             MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            ExportDataLoad(null);
                        }
                    }
                }
                if (MessageBox.Show("Do you want to Print the voucher?", "Save Data",
                       MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    PrintMethod(null);
                }

                // Resets the form through the Undo action. The cached voucher list is also
                // dropped, so it is reloaded on next use.
                SetAction(ImsPosLibrary.Helpers.ButtonAction.UNDO, null);
                voucharList = null;
            }
            else
            {
                MessageBox.Show(result.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Edit is allowed only while CheckTranByRefBill passes. Any exception is shown to the user
        /// and treated as "not allowed".
        /// </summary>
        public override bool CanExecuteEdit(object obj)
        {
            try
            {
               var dbAccess = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                return dbAccess.CheckTranByRefBill();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Branch Transfer Out [CanExecuteEdit]");
                return false;
            }
        }
        /// <summary>
        /// Delete follows exactly the same rule as edit.
        /// </summary>
        public override bool CanExecuteDelete(object obj)
        {
            return CanExecuteEdit(obj);
        }
        #endregion

        #region Load By Order Entry
        object _SelectedRequisition;
        /// <summary>
        /// Setting this property also loads the product lines for the chosen requisition, so
        /// assigning null (as ExecutePopupOk does) runs the loader again, which then does nothing.
        /// </summary>
        public object SelectedRequisition
        {
            get
            {
                return _SelectedRequisition;
            }
            set
            {
                _SelectedRequisition = value;
                OnPropertyChanged("SelectedRequisition");
                OnSelectedRequisitionChange();
            }
        }


        /// <summary>
        /// Requisition rows are kept as plain objects and read through dynamic members (ReqId,
        /// Division), so those member names must exist on whatever GetRequisitionList returns.
        /// </summary>
        ObservableCollection<object> _RequisitionList;
        public ObservableCollection<object> RequisitionList
        {
            get { return _RequisitionList; }
            set
            {
                _RequisitionList = value;
                OnPropertyChanged("RequisitionList");
            }
        }
        /// <summary>
        /// A scratch list that ExecutePopupOk fills with the accepted lines and then hands to
        /// ProdList.
        /// </summary>
        ObservableCollection<TrnProd> _tempList2;
        ObservableCollection<TrnProd> _popupOrderEntryList;
        public ObservableCollection<TrnProd> popupOrderEntryList
        {
            get { return _popupOrderEntryList; }
            set
            {
                _popupOrderEntryList = value;
                OnPropertyChanged("popupOrderEntryList");
            }
        }
        RequisitionEntryDataAccess reda;

        /// <summary>
        /// Each read of a command property creates a new RelayCommand.
        /// </summary>
        public RelayCommand PrintGatePassCommand
        {
            get
            {
                return new RelayCommand(PrintGatePass);
            }
        }
        public RelayCommand LoadFromRequisitionCommand
        {
            get
            {
                return new RelayCommand(ExecuteLoadRequisition);
            }
        }

        /// <summary>
        /// Refreshes the requisition list before opening the popup with this view model. ShowDialog
        /// blocks until the popup closes.
        /// </summary>
        void ExecuteLoadRequisition(object obj)
        {
            RequisitionList = new ObservableCollection<object>(reda.GetRequisitionList());
            PopUpBranchTransferOut popup = new PopUpBranchTransferOut(this);
            popup.ShowDialog();
        }

        void OnSelectedRequisitionChange()
        {
            try
            {
                // A null selection or a missing ReqId becomes 0, so only a positive id loads
                // lines. The lines come with warehouse stock, which the OK and auto-fill stock
                // checks read.
                if ((((dynamic)SelectedRequisition)?.ReqId ?? 0) > 0)
                {
                    popupOrderEntryList = new ObservableCollection<TrnProd>(reda.GetProductByRequisitionDetailsWithWarehouse(((dynamic)SelectedRequisition).ReqId));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Copies the popup lines that have a positive Quantity and an MCODE into the voucher,
        /// computes totals, and records the requisition link.
        /// </summary>
        void ExecutePopupOk(object obj)
        {
            if (popupOrderEntryList == null)
            {
                MessageBox.Show("Ensure you have the valid list");
                return;
            }
            // ProdList is replaced with an empty collection before the stock check, so a
            // stock-check abort leaves the voucher with no lines.
            TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
            _tempList2 = new ObservableCollection<TrnProd>();
            // A line counts as over stock when its Quantity is positive and above STOCK.
            // GblCheckStockOnSales 1 blocks, 2 asks, and any other value lets it through silently.
            if (popupOrderEntryList.Any(x => x.Quantity > 0 && x.Quantity > x.STOCK))
            {
                if (GlobalSetting.GblCheckStockOnSales == 1)
                {
                    MessageBox.Show("Dispatch Quantity is greater than stock quantity", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else if (GlobalSetting.GblCheckStockOnSales == 2)
                {
                    if (MessageBox.Show("Dispatch Quantity is greater than stock quantity. Do you want to proceed", "Alert Message", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
            }
            // The requisition is marked for closing only when every line's Quantity equals its
            // RequisitionQuantity. An empty list also satisfies this.
            if (!popupOrderEntryList.Any(x => x.RequisitionQuantity != x.Quantity))
            {
                TrnMainBaseModelObj.CloseRefRequisition = true;
            }
            foreach (var prod in popupOrderEntryList)
            {
                if (prod.Quantity > 0 && prod.MCODE != null)
                {
                    prod.REALRATE = prod.RATE;
                    prod.ALTUNIT = prod.UNIT;
                    prod.ALTRATE = prod.RATE;
                    // The line is priced at the requisition RATE for every rate field. For
                    // example, RATE 12.5 and Quantity 4 give AMOUNT and NETAMOUNT of 50, and
                    // RealQty and AltQty of 4.
                    prod.AMOUNT = prod.RATE * prod.Quantity;
                    prod.NETAMOUNT = prod.AMOUNT;
                    prod.RealQty = prod.Quantity;
                    prod.AltQty = prod.Quantity;
                    _tempList2.Add(prod);
                }
            }

            // The requisition's Division becomes the receiving branch (BILLTOADD).
            TrnMainBaseModelObj.BILLTOADD = ((dynamic)SelectedRequisition).Division;
            TrnMainBaseModelObj.ProdList = _tempList2;
            TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
            TrnMainBaseModelObj.NETAMNT = TrnMainBaseModelObj.TOTAMNT;
            TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
            int count = 0;
            // Serial numbers are renumbered 1, 2, 3… in list order on the same TrnProd objects,
            // because ToList copies only the references.
            TrnMainBaseModelObj.ProdList.ToList().ForEach(x => x.SNO = ++count);
            // The requisition must still be selected here, because both this line and the
            // BILLTOADD line read from it before it is cleared below.
            RequisitionId = ((dynamic)SelectedRequisition).ReqId.ToString();
            // Clearing the selection last runs the setter with null, which loads nothing.
            popupOrderEntryList = null;
            SelectedRequisition = null;
           
        }
        public RelayCommand okCommand
        {
            get
            {
                return new RelayCommand(ExecutePopupOk);
            }
        }
        public RelayCommand AutoFillCommand
        {
            get
            {
                return new RelayCommand(
                    (obj) =>
                    {
                        if (popupOrderEntryList == null)
                            return;
                        foreach (var prod in popupOrderEntryList)
                        {
                            // Sets each Quantity to the stock, capped at RequisitionQuantity, and
                            // uses 0 for negative stock. For example, STOCK 8 and Req 5 give 5,
                            // STOCK 3 and Req 5 give 3, and STOCK -2 gives 0.
                            prod.Quantity = prod.STOCK < 0 ? 0 : prod.STOCK > prod.RequisitionQuantity ? prod.RequisitionQuantity : prod.STOCK;
                            // After the cap, this is true only for negative stock (for example, 0
                            // > -2). A block or a No answer stops the loop, leaving the remaining
                            // lines unfilled.
                            if (prod.Quantity > prod.STOCK)
                            {
                                if (GlobalSetting.GblCheckStockOnSales == 1)
                                {
                                    MessageBox.Show("Dispatch Quantity is greater than stock quantity", "Alert Message", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return;
                                }
                                else if (GlobalSetting.GblCheckStockOnSales == 2)
                                {
                                    if (MessageBox.Show("Dispatch Quantity is greater than stock quantity. Do you want to proceed", "Alert Message", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    );
            }
        }

        public RelayCommand ClearCommand
        {
            get
            {
                return new RelayCommand(
                    obj =>
                    {
                        // Does nothing when no requisition has been selected, because
                        // popupOrderEntryList is still null; AutoFillCommand does the same.
                        if (popupOrderEntryList == null)
                            return;
                        // Zeroes every quantity, so OK would then copy no lines into the voucher.
                        foreach (var prod in popupOrderEntryList)
                        {
                            prod.Quantity = 0;
                        }
                    }
                    );
            }
        }
        #endregion

        /// <summary>
        /// After the base load succeeds, the requisition link is restored from REFORDBILL, so a
        /// re-save keeps it.
        /// </summary>
        public override bool LoadVoucher()
        {
            if (base.LoadVoucher())
            {
                RequisitionId = TrnMainBaseModelObj.REFORDBILL;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Prints the current voucher's gate-pass reports, keyed by VCHRNO, DIVISION and PhiscalID.
        /// It prints once as GatePassIn and twice as GatePassOut, each as the "original" copy.
        /// </summary>
        public void PrintGatePass(object obj)
        {
            PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, "original", VoucherTypeEnum.GatePassIn, false, "Invoice");
            PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, "original", VoucherTypeEnum.GatePassOut, false, "Invoice");
            PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, "original", VoucherTypeEnum.GatePassOut, false, "Invoice");
        }

    }
}
