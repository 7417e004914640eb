/*
 * Drives the sales return voucher screen on top of the sales invoice screen logic. Saving
 * validates the required accounts for the cash or credit mode and the cheque date. It then
 * rebuilds the product lines with inward and outward quantities swapped and posts each ledger
 * amount as a mirrored credit and debit pair. Finally it hands the model to TrnmainSaveAndLoad.
 * Loading a reference bill fills the product list from a picker dialog. Undo swaps in a fresh
 * model, so every step works through the shared TrnMainBaseModelObj.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.Helpers;
using POS.Controls.PartyWiseItemList;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    /// <summary>
    /// Reuses the base invoice flow and overrides only posting direction, saving, reference loading
    /// and undo for the SalesReturn voucher type.
    /// </summary>
    public class SalesReturnViewModel : SalesInvoiceViewModel
    {
        # region Properties

        /// <summary>
        /// Bound to the reference bill action; it runs ExecuteLoadReferenceCommand, which does
        /// nothing until REFORDBILL is set.
        /// </summary>
        public RelayCommand LoadReferenceCommand { get; set; }

        # endregion

        public SalesReturnViewModel(VoucherTypeEnum vouchertype) : base(vouchertype)
        {
           
            LoadReferenceCommand = new RelayCommand(ExecuteLoadReferenceCommand);
        }

        /// <summary>
        /// Adds two TrnTran rows for one amount: aacid is credited with bacid as its contra
        /// account, and bacid is debited with aacid as contra. For example, 500 gives a 500 credit
        /// row and a 500 debit row, so the pair always balances.
        /// </summary>
        public override void AddInTran(string aacid, decimal dramnt, string bacid, string costceter)
        {
            TrnMainBaseModelObj.TrntranList.Add(new TrnTran()
            {
                VCHRNO = TrnMainBaseModelObj.VCHRNO,
                DIVISION = TrnMainBaseModelObj.DIVISION,
                PhiscalID = TrnMainBaseModelObj.PhiscalID,
                AccountItem = new TAcList { ACID = aacid },
                A_ACID = aacid,
                DRAMNT = 0,
                CRAMNT = dramnt,
                CHALANNO = TrnMainBaseModelObj.CHALANNO,
                CostCenter = costceter,
                B_ACID = bacid,
                VoucherType = TrnMainBaseModelObj.VoucherType
            });

            TrnMainBaseModelObj.TrntranList.Add(new TrnTran()
            {
                VCHRNO = TrnMainBaseModelObj.VCHRNO,
                DIVISION = TrnMainBaseModelObj.DIVISION,
                PhiscalID = TrnMainBaseModelObj.PhiscalID,
                AccountItem = new TAcList { ACID = bacid },
                A_ACID = bacid,
                CRAMNT = 0,
                B_ACID = aacid,
                DRAMNT = dramnt,
                CHALANNO = TrnMainBaseModelObj.CHALANNO,
                CostCenter = costceter,
                VoucherType = TrnMainBaseModelObj.VoucherType
            });
        }


        /// <summary>
        /// Any failed check shows a message and returns before anything is changed or saved. Saving
        /// only happens if the user confirms the prompt.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (MessageBox.Show("You are going to save the transaction.Do you want to continue?", "Alert", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }

            // Cash mode needs both the cash account and the transaction party, while credit mode
            // needs only the party. Other mode values skip both checks.
            if (TrnMode.ToUpper() == "CASH")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show(" Cash Account must be provided  ...Please select the value of the list", "Alert Message",
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                    // The focus index is moved to the field needing input and then put back to 0.
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }
                if (SelectedCashParty == null)
                {
                    MessageBox.Show("Please select the Transaction Account from the list... ","Alert Message",
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                    FocusedElement = 6;
                    FocusedElement = 0;
                    return;
                }
            }

            if (TrnMode.ToUpper() == "CREDIT")
            {
                if (SelectedAccount == null)
                {
                    MessageBox.Show("Party must be provided  ...Please select the value of the list", "Alert Message",
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }
            }

            // A cheque number without a cheque date blocks the save, but a date without a number
            // is accepted.
            if (!string.IsNullOrEmpty(TrnMainBaseModelObj.CHEQUENO))
            {
                if (!TrnMainBaseModelObj.CHEQUEDATE.HasValue)
                {
                    MessageBox.Show("Cheque Date must be Provided...");
                    return;
                }
            }

            try
            {
                // Every line takes the header cost center before copying, so the swapped copies
                // carry it too.
                foreach (var productm in TrnMainBaseModelObj.ProdList)
                {
                    productm.COSTCENTER = TrnMainBaseModelObj.COSTCENTER;
                }

                TrnMainBaseModelObj.AdditionProdList = new ObservableCollection<TrnProd>();
                foreach (TrnProd trnProdItem in TrnMainBaseModelObj.ProdList)
                {
                    TrnProd trnProdItemCopy = new TrnProd();

                    // The copy starts from the line's present property values; only the quantity
                    // fields are changed below.
                    GlobalClass.CopyPropertyValuesOnlyPresent(trnProdItem, trnProdItemCopy);

                    // The copy swaps inward and outward quantities so the returned stock is posted
                    // in the opposite direction to the original sale, for both real and alternate
                    // units. A line already inward (saved before, or loaded back) stays as it is.
                    if (trnProdItem.REALQTY_IN == 0)
                    {
                    trnProdItemCopy.RealQty = trnProdItem.REALQTY_IN;
                    trnProdItemCopy.REALQTY_IN = trnProdItem.RealQty;
                    trnProdItemCopy.ALTQTY_IN = trnProdItem.AltQty;
                    trnProdItemCopy.AltQty = trnProdItem.ALTQTY_IN;
                    }
                    
                    trnProdItemCopy.VoucherType = VoucherTypeEnum.Sales;  // always Sales
                    TrnMainBaseModelObj.AdditionProdList.Add(trnProdItemCopy);
                }
                // The swapped copies replace the original lines; AdditionProdList is cleared once
                // it has served as the buffer.
                TrnMainBaseModelObj.ProdList = TrnMainBaseModelObj.AdditionProdList;
                TrnMainBaseModelObj.AdditionProdList = null;

                // The ledger rows are built from the rebuilt product list, so this must run after
                // the swap above.
                PrepareTranList();
                TrnmainSaveAndLoad SaveMethodInSaveAndLoad = new TrnmainSaveAndLoad(TrnMainBaseModelObj)
                {
                    DoSaveProd = true,
                    DoSaveTran = true
                };

                PrepareBarcodeList(SaveMethodInSaveAndLoad);
                CommonValuesForSaveTrnmain();
                // Success is signalled only by a status of "ok". Any other status leaves the
                // screen as it is with no message.
                if (SaveMethodInSaveAndLoad.SaveData().status == "ok")
                {
                    SetAction(ButtonAction.SuccessfullySaveOrUpdate);
                    GetVoucharlist();
                    MessageBox.Show("Records are Saved Successfully...");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void ExecuteLoadReferenceCommand(object obj)
        {
            if(TrnMainBaseModelObj.REFORDBILL == null)
            {
                return;
            }

            // The picker is built for SalesReturn, and its check decides whether the reference
            // bill has items to offer before any dialog opens.
            VoucharWiseItemListViewModel voucharWiseItemListViewModelObj = new VoucharWiseItemListViewModel(VoucherTypeEnum.SalesReturn);
            if (voucharWiseItemListViewModelObj.checkVoucherWiseItemList(TrnMainBaseModelObj.REFORDBILL))
            {
               
                PartyWiseItemList partywiseitem = new PartyWiseItemList
                {
                    DataContext = voucharWiseItemListViewModelObj
                };
                partywiseitem.ShowDialog();
                // Only an accepted dialog replaces the lines, mode, account and PARAC from the
                // reference bill. On cancel the current lines are kept.
                if (partywiseitem.DialogResult == true)
                {
                    EntryPanelEnabled = false;
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    TrnMainBaseModelObj.TRNMODE = voucharWiseItemListViewModelObj.TRNMODE;
                    TrnMode = TrnMainBaseModelObj.TRNMODE;
                    OnPropertyChanged("SelectedAccountTranMode");
                    // If TRNAC matches no account in AccountList, SelectedAccount becomes null.
                    SelectedAccount = AccountList.Where(x => x.ACID == voucharWiseItemListViewModelObj.TRNAC).FirstOrDefault();
                    TrnMainBaseModelObj.PARAC = voucharWiseItemListViewModelObj.PARAC;

                    foreach (TrnProd tprod in voucharWiseItemListViewModelObj.OrderedReferenceList)
                    {
                        // Only ticked rows with a positive return quantity are taken; every other
                        // row of the reference list is dropped.
                        if (tprod.QUANTITY2 > 0 && tprod.RowChecked)
                        {                         
                            // QuantityDifference must be taken before Quantity is overwritten. For
                            // example, with Quantity 10, QUANTITY2 4 and CONFACTOR 12, the
                            // difference is 6, Quantity and RealQty become 48, and AltQty becomes
                            // 4.
                            tprod.QuantityDifference = tprod.Quantity - tprod.QUANTITY2;
                            tprod.Quantity = tprod.QUANTITY2 * tprod.CONFACTOR;
                            tprod.RealQty = tprod.QUANTITY2 * tprod.CONFACTOR;
                            tprod.AltQty = tprod.QUANTITY2;
                            tprod.WAREHOUSE = voucharWiseItemListViewModelObj.WareHouse;
                            TrnMainBaseModelObj.ProdList.Add(tprod);
                        }
                    }

                }

                // Totals are recomputed whether or not the dialog was accepted. TOTAMNT is first
                // set to the plain sum of line amounts, and then ReCalculateBill runs.
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        public override bool UndoMethod(object obj)
        {
            // Undo always builds a fresh sales return model and hooks its change handler again,
            // because the old model's subscription goes with the old object.
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.SalesReturn);
            TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            nullvalueForUndo();
            // Always returns false after the reset.
            return false;
        }

    }
}
