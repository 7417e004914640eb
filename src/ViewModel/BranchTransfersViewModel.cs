/*
 * Handles branch transfer vouchers, both in and out. Saving starts in SaveMethod, which validates
 * the shared TrnMainBaseModelObj and asks the user to confirm. It then writes the voucher through
 * a TrnmainSaveAndLoad saver, adding ledger postings only when account-based transfer is enabled.
 * After a successful save it clears transit stock and may write up to two variance adjustment
 * vouchers through the same saver, whose TrnMain is swapped each time, so these steps must follow
 * the main save. The grid, undo and export helpers edit or reset the same voucher object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using System.Windows;
using POS.Controls;
using System.Data;
using Dapper;
using System.Data.SqlClient;
using POS.Models;
using static POS.Controls.PRateChangeConfirmViewModel;

namespace POS.ViewModel
{
    public class BranchTransfersViewModel : VoucherWithRefLoadVM, ITrnmainBaseModel
    {
        private ObservableCollection<TrnProd> _exportdata;
        private ObservableCollection<UnitAndQty> _unitList;
        private TrnProd _selectedTrnProd;
        private string _RequisitionId;


        /// <summary>
        /// Backs DivisionToEnable; the constructor sets it to true only for BranchTransferIn
        /// vouchers.
        /// </summary>
        private bool _DivisionToFromEnable;
        /// <summary>
        ///     A bindable/Notifiable property
        /// </summary>

        public string RequisitionId
        {
            get { return _RequisitionId; }
            set
            {
                _RequisitionId = value;
                OnPropertyChanged("RequisitionId");
            }
        }


        public TrnProd selectedTrnProd
        {
            get { return _selectedTrnProd; }
            set
            {
                _selectedTrnProd = value;
                OnPropertyChanged("selectedTrnProd");
            }
        }
        public ObservableCollection<TrnProd> ExportDataList
        {
            get { return _exportdata; }
            set
            {
                _exportdata = value;
                OnPropertyChanged("ExportDataList");
            }
        }
        public ObservableCollection<UnitAndQty> UnitList
        {
            get { return _unitList; }
            set
            {
                _unitList = value;
                OnPropertyChanged("UnitList");
            }
        }

        public Boolean DivisionToEnable
        {
            get { return _DivisionToFromEnable; }
            set
            {
                _DivisionToFromEnable = value;
                OnPropertyChanged("DivisionToEnable");
            }
        }
        /// <summary>
        /// When DonotListServiceItemInPurchase is 0, returns a new filtered copy holding only items
        /// with PTYPE below 10; otherwise returns the base list itself.
        /// </summary>
        public override ObservableCollection<Item> ProductList
        {
            get
            {
                if(GlobalSetting.DonotListServiceItemInPurchase==0)
                return new ObservableCollection<Item>(base.ProductList.Where(x => x.PTYPE < 10));
                return base.ProductList;
            }

        }

        public RelayCommand ExportData { get; set; }
        public RelayCommand FillReceivedQtyCommand
        {
            get { return new RelayCommand(FillReceivedQty); }
        }

        /// <summary>
        /// Copies each reference row's Quantity into Qty and raises the Qty notification by hand,
        /// so every row's received amount starts out equal to its referenced amount.
        /// </summary>
        private void FillReceivedQty(object obj)
        {
            foreach (var a in RefList)
            {
                a.Qty = a.Quantity;
                a.OnPropertyChanged("Qty");
            }
        }

        /// <summary>
        /// Sets JournalType from the voucher type, starts with an empty line editor, and replaces
        /// the base Add command with ExecuteAdd. It subscribes to PropertyChanged on the voucher
        /// object that exists at construction time.
        /// </summary>
        public BranchTransfersViewModel(VoucherTypeEnum voucherType)
            : base(voucherType)
        {
            if (voucherType == VoucherTypeEnum.BranchTransferIn)
            {
                DivisionToEnable = true;
            }
            JournalType = voucherType;
            TrnProdObj = new TrnProd();
            base.AddCommand = new RelayCommand(ExecuteAdd);
            TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            ExportCommand = new RelayCommand(ExportDataLoad);
            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesChooserCommand);
        }

        /// <summary>
        /// Checks run in order and any failure shows a message and returns before the confirmation
        /// prompt. The checks are: duplicate transfer-in, account configuration, branch from and to
        /// present and different, and a per-branch account when required. Any exception, including
        /// one thrown by the later settlement saves, is caught here and only shown to the user.
        /// </summary>
        public override void SaveMethod(object obje)
        {
            bool DoSavePurchaseRateConfirm = false;
            try
            {
                // Passes the current voucher number only in EDIT mode and null otherwise, so the
                // check on REFBILL can tell a new voucher from the one being edited.
                if (!TrnmainSaveAndLoadExtension.ValidateVoucherForBranchTransferIn(TrnMainBaseModelObj.REFBILL, TrnMainBaseModelObj.Mode == "EDIT" ? TrnMainBaseModelObj.VCHRNO : null))
                {
                    MessageBox.Show("Items in this voucher " + TrnMainBaseModelObj.REFBILL + " is already transfered In.", "Validation Error",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                    return;
                }
                // With EnableAcBaseBranchTransfer at exactly 1, one global transfer-in account
                // must be configured; from 2 upward the account is taken per branch below.
                if (GlobalSetting.EnableAcBaseBranchTransfer == 1 && string.IsNullOrEmpty(GlobalSetting.BranchTransferInAc))
                {
                    MessageBox.Show(" Branch Trnasfer In Account is not configured.", "Configuration Error",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                    return;
                }


                if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTO))
                {
                    MessageBox.Show(" Branch From should be given.", "Incomplete Data",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                    FocusedElement = 19;
                    return;
                }

                if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTOADD))
                {
                    MessageBox.Show(" Branch To should be given.", "Incomplete Data",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                    FocusedElement = 20;
                    return;
                }

                if (TrnMainBaseModelObj.BILLTOADD == TrnMainBaseModelObj.BILLTO)
                {
                    MessageBox.Show("Invalid Entry! Branch From and Branch To should not be same.", "Validation Error",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                    FocusedElement = 19;
                    return;
                }


                //check if transferinac is set
                if (GlobalSetting.EnableAcBaseBranchTransfer >= 2)
                {
                    // Looks up the division whose INITIAL matches the chosen branch from and takes
                    // its TransferInAC as the posting account for this voucher.
                    TrnMainBaseModelObj.BranchTransferAc = DivisionList.First(x => x.INITIAL == TrnMainBaseModelObj.BILLTO)?.TransferInAC;
                    if (string.IsNullOrEmpty(TrnMainBaseModelObj.BranchTransferAc))
                    {
                        MessageBox.Show("Transfer In A/C is not set for selected branch");
                        return;
                    }
                }

                if (MessageBox.Show("You are going to save the transaction. Do you want to continue?",
                            "Branch Transfer [Save]",
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                // The rate-change prompt runs after the save confirmation but before anything is
                // written; its answer decides whether menu item rates are updated.
                if (GlobalSetting.UpdateRateInBTransferIn == 1)
                {
                    DoSavePurchaseRateConfirm = new PRateChangeConfirmViewModel().CheckPRateChange(TrnMainBaseModelObj.ProdList.ToList(), true);
                }

                CommonValuesForSaveTrnmain();
                // Item rows are saved by default and ledger postings are left off, unless
                // account-based transfer switches them on below.
                var obj = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { DoSaveProd = true, DoSaveTran = false };
                if (GlobalSetting.UpdateRateInBTransferIn == 1)
                {
                    obj.DoSavePurchaseInfoinMenuitem = true;
                    obj.DoSaveRateChangeInMenuitem = DoSavePurchaseRateConfirm;
                }

                // Sets the party account to the source branch's ACID and builds the transaction
                // list before enabling DoSaveTran, so postings exist when SaveData runs.
                if (GlobalSetting.EnableAcBaseBranchTransfer >= 1)
                {
                    TrnMainBaseModelObj.PARAC = DivisionList.First(x => x.INITIAL == TrnMainBaseModelObj.BILLTO).ACID;
                    TrnMainBaseModelObj.PrepareTranList("");
                    obj.DoSaveTran = true;
                }
                FunctionResponse fr = obj.SaveData("");
                if (fr.status == "ok")
                {
                    // These steps run only after the main voucher has saved. The two settlement
                    // calls reuse obj, so they must come after its own save has finished.
                    ClearBranchTransferTransitStock();
                    var vchrno = SaveSettlementVoucher(obj);
                    var vchrno2 = SaveSettlementVoucher(obj, false);
                    // Each settlement voucher is printed only if one was created, that is, when
                    // its number is not empty. The transfer voucher itself is printed last through
                    // PrintMethod.
                    if (MessageBox.Show("The Records are successfully saved. Do you want to Print the vouchers?",
                                "Save Data",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        if (!string.IsNullOrEmpty(vchrno))
                        {
                            ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(vchrno, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", "", VoucherTypeEnum.CashSaleInvoice, true);
                        }
                        if (!string.IsNullOrEmpty(vchrno2))
                        {
                            ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(vchrno2, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", "", VoucherTypeEnum.CashSaleInvoice, true);
                        }
                        PrintMethod(null);
                    }

                    // Puts the buttons back to normal and drops the cached voucher list so it is
                    // read again.
                    SetAction(ImsPosLibrary.Helpers.ButtonAction.Normal);
                    voucharList = null;
                }
                else
                {
                    MessageBox.Show(fr.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs only when the transit warehouse setting is 1. It calls a stored procedure keyed by
        /// the voucher's REFBILL with a 300-second timeout. Failures go to the error handler and
        /// are not rethrown, so the save is still reported as done.
        /// </summary>
        private void ClearBranchTransferTransitStock()
        {
            if (GlobalSetting.EnableTransitWareHouseInBranchTransfer == 1)
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    try
                    {
                        con.ExecuteScalar("OSP_BranchTransferInTransitClear",
                                            new { REFBILL = TrnMainBaseModelObj.REFBILL },
                                            commandTimeout: 300,
                                            commandType: CommandType.StoredProcedure);
                        MessageBox.Show("Save Successful", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);

                    }
                    catch (Exception ex)
                    {
                        IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("ExportDataLoad", ex.Message, ex, true));
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the voucher with a fresh BranchTransferIn model whose branch to is the current
        /// division, and clears the barcode, reference and product selections. It keeps the voucher
        /// number while in Edit mode. It always returns false.
        /// </summary>
        public override bool UndoMethod(Object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.BranchTransferIn);
            TrnMainBaseModelObj.BILLTOADD = GlobalClass.DIVISION;

            BARCODE = null;
            Refno = null;
            SelectedProduct = null;

            if (_action.Mode() != ButtonAction.Edit)
            {
                vn = 0;
                VnString = string.Empty;
            }
            productObj = new Product();
            selectedTrnProd = new TrnProd();
            TrnProdObj = new TrnProd();
            FocusedElement = 1;
            SetWarehouse(TrnProdObj);
            return false;
        }

        /// <summary>
        /// Moves the selected grid row back into the line editor so it can be changed and added
        /// again. It copies the row, removes it from the list and recalculates the bill, so the
        /// totals no longer include it until it is re-added.
        /// </summary>
        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                TrnProdObj = GParse.CopyPropertyValues(selectedTrnProd, new TrnProd()) as TrnProd;
                SelectedProduct = selectedTrnProd.MCODE;
                // Finds the alternate unit of the loaded product that matches the row's ALTUNIT;
                // the result is null when none matches.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT)
                     .FirstOrDefault();

                // Writes the backing field directly, so the BARCODE notification below is raised
                // by hand to refresh the view.
                _BARCODE = selectedTrnProd.BC;
                // Transfer in carries its amount in AltQty and AltQtyStr, while transfer out
                // carries it in ALTQTY_IN and ALTQTY_INSTR, so each copies a different pair.
                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.BranchTransferIn)
                {
                    TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;

                    TrnProdObj.AltQty = selectedTrnProd.AltQty;
                    TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;
                }
                else if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.BranchTransferOut)
                {
                    TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                    TrnProdObj.ALTQTY_IN = selectedTrnProd.ALTQTY_IN;
                    TrnProdObj.ALTQTY_INSTR = selectedTrnProd.ALTQTY_INSTR;
                }


                OnPropertyChanged("BARCODE");
                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }
        /// <summary>
        /// Grid rows cannot be pulled back for editing when the menu is "Branch Transfer In",
        /// whatever the base class allows.
        /// </summary>
        public override bool CanExecuteGridLoad(object obj)
        {
            return base.CanExecuteGridLoad(obj) && MenuName != "Branch Transfer In";
        }

        /// <summary>
        /// Does nothing when CentralizedDbMode is 1. Otherwise it runs the export stored procedure
        /// for the current voucher number with a 300-second timeout. Errors go to the error handler
        /// and are not rethrown.
        /// </summary>
        public void ExportDataLoad(Object obj)
        {
            if(GlobalSetting.CentralizedDbMode==1)
            {
                return;
            }
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                try
                {
                    con.Open();
                    con.ExecuteScalar("OSP_ExportBranchTransferOut",
                                        new { VCHRNO = TrnMainBaseModelObj.VCHRNO },
                                        commandTimeout: 300,
                                        commandType: CommandType.StoredProcedure);
                    MessageBox.Show("Export Successful", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    IMSErrorHandler.OnErrorCaught(new ImsExceptionArgs("ExportDataLoad", ex.Message, ex, true));
                }
            }
        }


        /// <summary>
        /// Builds a TransitReceiveClear voucher that refers back to the current voucher through
        /// both CHALANNO and REFBILL. It saves that voucher through the given saver with postings
        /// off and throws if the save does not return "ok".
        /// </summary>
        protected void SaveTransitClearVoucher(TrnmainSaveAndLoad obj)
        {
            if (GlobalSetting.EnableTransitWareHouseInBranchTransfer == 1)
            {
                var tmp = new TrnMainBaseModel(VoucherTypeEnum.TransitReceiveClear)
                {
                    DIVISION = TrnMainBaseModelObj.DIVISION,
                    CHALANNO = TrnMainBaseModelObj.VCHRNO,
                    REFBILL = TrnMainBaseModelObj.VCHRNO,
                    guid = GlobalClass.ShortGuid(),
                    TRNUSER = TrnMainBaseModelObj.TRNUSER,
                    TRNMODE = "Transit Clear",
                    REMARKS = "Transit Stock cleared based on Branch Transfer [" + TrnMainBaseModelObj.VCHRNO + "]",
                    TERMINAL = TrnMainBaseModelObj.TERMINAL
                };
                tmp.Mode = "NEW";
                // When the transfer is being edited, it looks up an existing clear voucher in
                // INVMAIN_TMP by REFBILL. If one is found, that voucher is updated in EDIT mode;
                // otherwise a new one is made.
                if (TrnMainBaseModelObj.Mode == "EDIT")
                {
                    using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                    {
                        tmp.VCHRNO = con.ExecuteScalar<string>("SELECT VCHRNO FROM INVMAIN_TMP WHERE REFBILL = @REFBILL", new { REFBILL = TrnMainBaseModelObj.VCHRNO });
                    }

                    tmp.Mode = string.IsNullOrEmpty(tmp.VCHRNO) ? "NEW" : "EDIT";
                }
                // Rows with ADDTIONALROW other than 0 are skipped. Each kept row is cloned and
                // turned into a pure outgoing row: with AltQty 4 and CONFACTOR 6, Quantity and
                // RealQty become 24 and the incoming fields become 0.
                foreach (var prod in TrnMainBaseModelObj.ProdList.Where(x => x.ADDTIONALROW == 0))
                {
                    var cloned = (TrnProd)prod.Clone();
                    cloned.AltQty = prod.AltQty;
                    cloned.Quantity = cloned.RealQty = cloned.AltQty * cloned.CONFACTOR;
                    cloned.ALTQTY_IN = cloned.REALQTY_IN = 0;
                    cloned.REFBILLQTY = 0;
                    cloned.WAREHOUSE = "DefaultDeliveryWarehouse";
                    tmp.ProdList.Add(cloned);
                }
                tmp.ReCalculateBill();
                obj.TrnMain = tmp;
                obj.DoSaveTran = false;
                var fr = obj.SaveData("");
                if (fr.status != "ok")
                    throw new Exception(fr.result.ToString());

            }
        }

        /// <summary>
        /// Creates a stock adjustment voucher for the gap between received and referenced amounts.
        /// With AdjustmentOut true it covers rows received above the reference; with false it
        /// covers rows received below it. It returns the new voucher number, or an empty string
        /// when the setting is not 1 or no row has a gap in that direction.
        /// </summary>
        private string SaveSettlementVoucher(TrnmainSaveAndLoad obj, bool AdjustmentOut = true)
        {
            if (GlobalSetting.AutoStockAdjustBranchTransferInVariance != 1)
            {
                return string.Empty;
            }
            else
            {
                if (AdjustmentOut)
                {
                    // Only rows with REFBILLQTY above 0 count; a row with no reference amount
                    // never creates an adjustment.
                    if (!TrnMainBaseModelObj.ProdList.Any(x => x.REFBILLQTY > 0 && x.ALTQTY_IN - x.REFBILLQTY > 0))
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    if (!TrnMainBaseModelObj.ProdList.Any(x => x.REFBILLQTY > 0 && x.ALTQTY_IN - x.REFBILLQTY < 0))
                    {
                        return string.Empty;
                    }
                }
            }
            // The voucher is always new. It carries this voucher's number as CHALANNO and the
            // original reference as REFBILL, and TRNMODE records the direction.
            var tmp = new TrnMainBaseModel(VoucherTypeEnum.CashSaleInvoice)
            {
                DIVISION = TrnMainBaseModelObj.DIVISION,
                CHALANNO = TrnMainBaseModelObj.VCHRNO,
                REFBILL = TrnMainBaseModelObj.REFBILL,
                guid = GlobalClass.ShortGuid(),
                TRNUSER = TrnMainBaseModelObj.TRNUSER,
                Mode = "NEW",
                TRNMODE = (AdjustmentOut ? "Adjustment Out" : "Adjustment In"),
                REMARKS = "Auto Adjustment based on Branch Transfer Variance [" + TrnMainBaseModelObj.VCHRNO + " | " + TrnMainBaseModelObj.REFBILL + "]",
                TERMINAL = TrnMainBaseModelObj.TERMINAL
            };

            foreach (var prod in TrnMainBaseModelObj.ProdList.Where(x => x.REFBILLQTY > 0))
            {
                var cloned = (TrnProd)prod.Clone();
                // Surplus goes out. With ALTQTY_IN 10 and REFBILLQTY 8, AltQty becomes 2, and with
                // CONFACTOR 12 both Quantity and RealQty become 24. The incoming fields are
                // zeroed.
                if (AdjustmentOut && cloned.ALTQTY_IN - cloned.REFBILLQTY > 0)
                {
                    cloned.AltQty = prod.ALTQTY_IN - prod.REFBILLQTY;

                    cloned.Quantity = cloned.RealQty = cloned.AltQty * cloned.CONFACTOR;
                    cloned.ALTQTY_IN = cloned.REALQTY_IN = 0;
                    cloned.REFBILLQTY = 0;
                    tmp.ProdList.Add(cloned);
                }
                else if (!AdjustmentOut && cloned.ALTQTY_IN - cloned.REFBILLQTY < 0)
                {
                    cloned.ALTQTY_IN = prod.REFBILLQTY - prod.ALTQTY_IN;
                    cloned.Quantity = cloned.REALQTY_IN = cloned.ALTQTY_IN * cloned.CONFACTOR;
                    cloned.AltQty = cloned.RealQty = 0;
                    cloned.REFBILLQTY = 0;
                    tmp.ProdList.Add(cloned);
                }
            }
            tmp.ReCalculateBill();
            // Replaces the saver's voucher and turns postings off, so later use of obj acts on
            // this adjustment voucher rather than the transfer.
            obj.TrnMain = tmp;
            obj.DoSaveTran = false;
            // A failed save throws with the returned message instead of returning empty, so
            // SaveMethod's catch shows the error after the main voucher has already been written.
            var fr = obj.SaveData("");
            if (fr.status != "ok")
                throw new Exception(fr.result.ToString());
            return fr.RefNo;

        }

    }

}
