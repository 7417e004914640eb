/*
 * Handles delivery-out vouchers on top of the delivery-in view model, with customers as the party
 * list. The receipt-number command finds the account of the voucher named in REFBILL and selects
 * the matching party. Saving first builds a mirror row for every product row, with in and out
 * quantities swapped and the warehouse set to DefaultDeliveryWarehouse, and only then calls
 * forSave. Editing is allowed only when CheckTranByRefBill approves the current transaction.
 * Loading a grid row moves it into the entry fields and drops it from the product list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using POS.Models;
using VoucherType = ImsPosLibraryCore.Helper.VoucherTypeEnum;
using System.Windows.Controls;
using POS.Controls;

namespace POS.ViewModel
{
    public class DeliveryOutViewModel : DeliveryInViewModel
    {
        #region Properties

        private string _receiptNo;
        public string receiptNo
        {
            get { return _receiptNo; }
            set { _receiptNo = value;OnPropertyChanged("receiptNo"); }
        }
        #endregion

        #region CommandsAndItsExecutions

        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
        public RelayCommand ReceiptNoCommand { get { return new RelayCommand(ExecuteReceiptNoCommand); } }

        void ExecuteReceiptNoCommand(object obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(TrnMainBaseModelObj.REFBILL))
                {
                    using (SqlConnection con = new SqlConnection(ImsPosLibraryCore.Helper.GlobalClass.DataConnectionString))
                    {

                        // DRAMNT=0 keeps only rows with no debit amount, so the account comes from
                        // the credit side of the receipt voucher; ExecuteScalar returns only the
                        // first row's value.
                        var ACID = con.ExecuteScalar<string>("SELECT A_ACID FROM ACCTRAN WHERE DRAMNT=0 AND VCHRNO=@REFBILL ", new { REFBILL = TrnMainBaseModelObj.REFBILL });
                        if (string.IsNullOrEmpty(ACID))
                        {
                            MessageBox.Show("Receipt Voucher is not found");
                            return;
                        }
                        // If the account is not in the customer list, FirstOrDefault leaves
                        // SelectedParty null without any message.
                        SelectedParty = PartyList.FirstOrDefault(X => X.ACID == ACID);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region Constructors
        public DeliveryOutViewModel(VoucherType vouchertype)
                : base(vouchertype)
        {
            PartyList = new ObservableCollection<TAcList>(ImsPosLibraryCore.Helper.StaticCollection.CustomerList);
            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesChooserCommand);
        }
        #endregion

        #region Methods

        public override bool CanExecuteEdit(object obj)
        {
            try
            {
                // Whether editing is allowed depends only on CheckTranByRefBill for the current
                // model; any exception is shown and editing is refused.
                TrnmainSaveAndLoad _trnmain = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                return _trnmain.CheckTranByRefBill();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Delivery Out [CanExecuteEdit]");
                return false;
            }
        }

        public override bool UndoMethod(object obj)
        {

            // Undo replaces the model with a fresh one for the same JournalType before the shared
            // undo steps run, and always reports false.
            TrnMainBaseModelObj = new TrnMainBaseModel(JournalType);
            forUndo();
            return false;
        }

        public override void SaveMethod(object obj)
        {
            TrnMainBaseModelObj.AdditionProdList = new ObservableCollection<TrnProd>();
            foreach (var item in TrnMainBaseModelObj.ProdList)
            {
                // Each mirror row starts as a copy of the product row and then gets the header's
                // voucher number, division and fiscal id.
                TrnProd additionRow = new TrnProd();
                GlobalClass.CopyPropertyValuesOnlyPresent(item, additionRow);
                additionRow.WAREHOUSE = "DefaultDeliveryWarehouse";
                additionRow.VCHRNO = TrnMainBaseModelObj.VCHRNO;
                additionRow.DIVISION = TrnMainBaseModelObj.DIVISION;
                additionRow.PhiscalID = TrnMainBaseModelObj.PhiscalID;
                additionRow.REALQTY_IN = item.RealQty;
                additionRow.ALTQTY_IN = item.AltQty;
                // After all the assignments that follow, the in and out quantities end up swapped.
                // For example, a row with RealQty 5 and REALQTY_IN 0 gives a mirror row with
                // REALQTY_IN 5 and RealQty 0, and AltQty and ALTQTY_IN swap the same way.
                additionRow.AltQty = additionRow.RealQty = (decimal)(0);
                additionRow.ADDTIONALROW = 1;
                additionRow.RealQty = item.REALQTY_IN;
                additionRow.REALQTY_IN = item.RealQty;
                additionRow.ALTQTY_IN = item.AltQty;
                additionRow.AltQty = item.ALTQTY_IN;
                TrnMainBaseModelObj.AdditionProdList.Add(additionRow);
            }
            // forSave runs only after AdditionProdList is complete, so it sees every mirror row.
            forSave();

        }

        protected override void ExecuteGridLoad(object obj)
        {
            if (selectedTrnProd != null)
            {
                // The entry fields work on a new TrnProd filled from the selected row, not on the
                // grid row itself.
                TrnProdObj = GParse.CopyPropertyValues(selectedTrnProd, new TrnProd()) as TrnProd;
                SelectedProduct = selectedTrnProd.MCODE;
                // If the product has no alternate unit matching the row's ALTUNIT, SelectedAltUnit
                // becomes null.
                SelectedAltUnit = productObj.AlternateUnits.Where(x => x.ALTUNIT == selectedTrnProd.ALTUNIT).FirstOrDefault();
                ExecuteGridLoadForDiscount(selectedTrnProd);
                _BARCODE = selectedTrnProd.BC;
                TrnProdObj.ALTRATE = selectedTrnProd.ALTRATE;
                TrnProdObj.AltQty = selectedTrnProd.AltQty;
                TrnProdObj.AltQtyStr = selectedTrnProd.AltQtyStr;

                // The row is removed from the list, so TotalQuantity is recomputed without it.
                TrnMainBaseModelObj.ProdList.Remove(selectedTrnProd);

                TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
            }
        }
        #endregion
    }
}
