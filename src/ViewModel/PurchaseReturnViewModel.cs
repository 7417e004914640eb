/*
 * Adapts the local purchase invoice view model to purchase returns. The order-reference command
 * shows the referenced bill's lines in a dialog. It loads the checked lines that have a positive
 * QUANTITY2 into the product list and recalculates the bill. Saving copies each line, turns it
 * outward and tags it as a purchase return, then passes the list to the shared save routine.
 */
using ImsPosLibrary;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using NLog;
using POS.Controls;
using POS.Controls.PartyWiseItemList;
using Syncfusion.XlsIO;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Threading;

namespace POS.ViewModel
{
    public class PurchaseReturnViewModel : LocalPurchaseInvoiceViewModel
    {
        public PurchaseReturnViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype)
        {
            OrderReferenceCommand = new RelayCommand(ExecuteOrderReference);
        }

        /// <summary>
        /// Does nothing until a reference bill is entered, and the dialog opens only when the
        /// item-list model accepts that bill.
        /// </summary>
        private void ExecuteOrderReference(object obj)
        {
            if (TrnMainBaseModelObj.REFORDBILL == null)
                return;
            VoucharWiseItemListViewModel dc = new VoucharWiseItemListViewModel(VoucherTypeEnum.PurchaseReturn);
            if (dc.checkVoucherWiseItemList(TrnMainBaseModelObj.REFORDBILL))
            {
                PartyWiseItemList PartyWiseItemList = new PartyWiseItemList { DataContext = dc };
                PartyWiseItemList.ShowDialog();

                if (PartyWiseItemList.DialogResult == true)
                {
                    // Manual entry is disabled and the product list is replaced, not merged, so
                    // only lines picked from the reference remain.
                    EntryPanelEnabled = false;
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    TrnMainBaseModelObj.TRNMODE = dc.TRNMODE;
                    SelectedAccountTranMode = TrnMainBaseModelObj.TRNMODE;
                    SelectedAccount = (AccountList.Where(x => x.ACID == dc.TRNAC)).FirstOrDefault();
                    TrnMainBaseModelObj.PARAC = dc.PARAC;
                    foreach (var item in dc.OrderedReferenceList)
                    {
                        if (item.QUANTITY2 > 0 && item.RowChecked)
                        {
                            // QUANTITY2 becomes the posted quantity. For example, a row of 10 with
                            // QUANTITY2 of 4 keeps a difference of 6 and gets 4 in Quantity,
                            // REALQTY_IN and ALTQTY_IN.
                            item.QuantityDifference = item.Quantity - item.QUANTITY2;
                            item.Quantity = item.QUANTITY2;
                            item.REALQTY_IN = item.QUANTITY2;
                            item.ALTQTY_IN = item.QUANTITY2;
                            item.WAREHOUSE = dc.WareHouse;
                            TrnMainBaseModelObj.ProdList.Add(item);
                        }
                    }
                }
                // This also runs when the dialog is cancelled, so totals are recomputed over
                // whatever list is present.
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                TrnMainBaseModelObj.ReCalculateBill();
            }
        }

        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.PurchaseReturn, "");
            // The selected division's initial is carried onto the fresh header, so the next return
            // starts in the same division.
            if (selectedDivision != null) TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            nullvalueForUndo();
            return false;
        }
        public override void SaveMethod(object obj)
        {
            // Lines are copied, not edited in place, so the shown list changes only when the
            // copies replace it.
            TrnMainBaseModelObj.AdditionProdList = new ObservableCollection<TrnProd>();
            foreach (var item in TrnMainBaseModelObj.ProdList)
            {
                TrnProd bt = new TrnProd();
                GlobalClass.CopyPropertyValuesOnlyPresent(item, bt);
                // A line already outward (saved before, or loaded back) stays as it is.
                bt.TurnOutward();


                bt.VoucherType = VoucherTypeEnum.PurchaseReturn;

                TrnMainBaseModelObj.AdditionProdList.Add(bt);
            }
            // The swapped copies become the saved list.
            TrnMainBaseModelObj.ProdList = TrnMainBaseModelObj.AdditionProdList;
            TrnMainBaseModelObj.AdditionProdList = null;
            // Only a successful save switches to view mode and refreshes the voucher list. On
            // failure the converted lines stay in place.
            if (forSaveMethod(false))
            {
                SetAction(ButtonAction.View);
                MessageBox.Show("Records are Saved Successfully...");
                GetVoucharlist();
                FocusedElement = 1;
            }
        }

    }
}
