/*
 * Handles returns of delivered goods on top of the delivery-in view model, with customers as the
 * party list. Undo resets the model as an outside sales return and loads the delivery vouchers
 * that still have unsold barcode rows. The delivery-number command limits the product list to the
 * items of the voucher in REFBILL and selects that voucher's party. Ticking the delivery-wise
 * option needs a party first; it then opens a dialog of that party's delivered items and rebuilds
 * the product list from the rows picked there. Saving mirrors every row with swapped in and out
 * quantities before forSave runs.
 */
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Controls;
using POS.Controls.PartyWiseItemList;
using POS.Models;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using VoucherType = ImsPosLibraryCore.Helper.VoucherTypeEnum;

namespace POS.ViewModel
{
    public class DeliveryReturnViewModel : DeliveryInViewModel
    {
        #region Properties
        private bool _DeliveryWiseReturnIsChecked;
        /// <summary>
        /// Holds the delivery voucher numbers loaded by UndoMethod; it stays null until undo runs.
        /// </summary>
        private ObservableCollection<object> _DeliveryVoucherList = null;
        public bool DeliveryWiseReturnIsChecked
        {
            get { return _DeliveryWiseReturnIsChecked; }
            set
            {
                _DeliveryWiseReturnIsChecked = value;
                OnPropertyChanged("DeliveryWiseReturnIsChecked");
                // Only a change to true loads the delivery list; setting false just raises the
                // change notice.
                if (_DeliveryWiseReturnIsChecked)
                {
                    GetDeliveryList();
                }
            }
        }
        #endregion

        #region Commands
        public RelayCommand DeliveryNoCommand { get { return new RelayCommand(ExcecuteDeliveryNoCommand); } }
        #endregion
       
        public ObservableCollection<object> DeliveryVoucherList
        {
            get { return _DeliveryVoucherList; }
            set
            {
                _DeliveryVoucherList = value;
                OnPropertyChanged("DeliveryVoucherList");
            }
        }
        #region CommandsAndItsExecutions

        void ExcecuteDeliveryNoCommand(object obj)
        {
            if (!string.IsNullOrEmpty(TrnMainBaseModelObj.REFBILL))
            {
                using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Dapper fills @REFBILL from the REFBILL property of the model passed as the
                    // parameter object.
                    string ProductListSql = @"SELECT MENUCODE, MCODE, DESCA, DESCB, BARCODE, BASEUNIT, PRATE_A, RATE_A FROM MENUITEM WHERE  MCODE IN (SELECT  MCODE FROM INVPROD WHERE VCHRNO = @REFBILL) ORDER BY DESCA";

                    ProductList = new ObservableCollection<Item>(con.Query<Item>(ProductListSql, TrnMainBaseModelObj));

                    

                    // The scalar query sits inside the predicate, so it runs once for each party
                    // compared until one matches. Because LIKE is used, any wildcards in REFBILL
                    // take part in the match.
                    SelectedParty = PartyList.FirstOrDefault(x => x.ACID == con.ExecuteScalar<string>("SELECT TRNAC FROM INVMAIN WHERE VCHRNO LIKE @REFBILL", TrnMainBaseModelObj));
                }
            }
        }
        #endregion

        #region Constructors
        public DeliveryReturnViewModel(VoucherType vouchertype)
                : base(vouchertype)
        {
            PartyList = new ObservableCollection<TAcList>(ImsPosLibraryCore.Helper.StaticCollection.CustomerList);
            VehiclesDetailEntryCommand = new RelayCommand(ExecuteVehiclesChooserCommand);
        }
        #endregion

        #region Methods        
        public override bool UndoMethod(object obj)
        {
            // Undo turns the delivery choice option on and always resets the model to the
            // SalesReturn_OutSide voucher type, whatever type the view model was built with.
            ShowDeliveryChoseOption = true;
            TrnMainBaseModelObj = new TrnMainBaseModel(ImsPosLibraryCore.Helper.VoucherTypeEnum.SalesReturn_OutSide);
            using (SqlConnection con = new SqlConnection(GlobalClass.DataConnectionString))
            {
                // Picks each distinct voucher starting with 'DL' that has at least one barcode row
                // whose ISSOLD is 0 or null, newest first by string order.
                string DeliveryVoucherListSql = @"SELECT DISTINCT IM.VCHRNO FROM INVMAIN IM JOIN BARCODE_DETAIL BD 
ON IM.VCHRNO = BD.DELIVERY_VOUCHER
WHERE ISNULL(BD.ISSOLD, 0) = 0 AND LEFT(IM.VCHRNO, 2) = 'DL' ORDER BY IM.VCHRNO DESC";
                DeliveryVoucherList = new ObservableCollection<object>(con.Query<object>(DeliveryVoucherListSql));
            }
            forUndo();
            return false;
        }

        public override void SaveMethod(object obj)
        {
            TrnMainBaseModelObj.AdditionProdList = new ObservableCollection<TrnProd>();
            foreach (var item in TrnMainBaseModelObj.ProdList)
            {
                TrnProd additionRow = new TrnProd();
                GlobalClass.CopyPropertyValuesOnlyPresent(item, additionRow);
                // The out and in quantities are swapped, so a row returned with REALQTY_IN 3 and
                // RealQty 0 gives a mirror row with RealQty 3 and REALQTY_IN 0.
                additionRow.RealQty = item.REALQTY_IN;
                additionRow.REALQTY_IN = item.RealQty;
                additionRow.ALTQTY_IN = item.AltQty;
                additionRow.AltQty = item.ALTQTY_IN;
                additionRow.WAREHOUSE = "DefaultDeliveryWarehouse";
                additionRow.VCHRNO = TrnMainBaseModelObj.VCHRNO;
                additionRow.DIVISION = TrnMainBaseModelObj.DIVISION;
                additionRow.PhiscalID = TrnMainBaseModelObj.PhiscalID;
                additionRow.ADDTIONALROW = 1;
                TrnMainBaseModelObj.AdditionProdList.Add(additionRow);
            }
            forSave();

        }
        void GetDeliveryList()
        {
            if (SelectedParty == null)
            {
                MessageBox.Show("Select The Party First");
                // Setting the flag back to false goes through the setter again, and since the
                // value is false no new load starts.
                DeliveryWiseReturnIsChecked = false;
                return;
            }
            PartyWiseItemListViewModel _PartyWiseItemListViewModel = new PartyWiseItemListViewModel(VoucherType.DeliveryReturn);
            // When checkPartyWiseItemList returns false, no dialog opens and the model is left as
            // it is.
            if (_PartyWiseItemListViewModel.checkPartyWiseItemList(SelectedParty.ACID))
            {
                var partyWiseItemList = new PartyWiseItemList() { DataContext = _PartyWiseItemListViewModel };
                partyWiseItemList.ShowDialog();
                if (partyWiseItemList.DialogResult == true)
                {
                    EntryPanelEnabled = false;

                    // The product list is replaced only when the dialog is confirmed, so a
                    // cancelled dialog keeps the earlier rows.
                    TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                    foreach (var item in _PartyWiseItemListViewModel.OrderedReferenceList)
                    {
                        // Only ticked rows with a positive return quantity are taken.
                        if (item.QUANTITY2 > 0 && item.RowChecked)
                        {
                            item.QuantityDifference = item.Quantity - item.QUANTITY2;
                            // The discounts are scaled down to the returned share while Quantity
                            // still holds the delivered amount. For example, a flat discount of 10
                            // on 5 delivered units with 2 returned becomes 10 / 5 * 2 = 4.
                            item.FLATDISCOUNT = item.FLATDISCOUNT / item.Quantity * item.QUANTITY2;
                            item.INDDISCOUNT = item.INDDISCOUNT / item.Quantity * item.QUANTITY2;
                            // Quantity is now set in base units, for example 2 returned at a
                            // factor of 12 gives 24, while ALTQTY_IN keeps the 2 alternate units.
                            item.Quantity = item.QUANTITY2 * item.CONFACTOR;
                            item.REALQTY_IN = item.QUANTITY2 * item.CONFACTOR;
                            item.ALTQTY_IN = item.QUANTITY2 ;
                            TrnMainBaseModelObj.ProdList.Add(item);

                        }
                    }
                }
                // These steps run even after a cancelled dialog. The remarks come from the first
                // reference row, or null if the list is empty.
                TrnMainBaseModelObj.REMARKS = _PartyWiseItemListViewModel.OrderedReferenceList.FirstOrDefault()?.REMARKS;
                TrnMainBaseModelObj.TOTALFLATDISCOUNT = TrnMainBaseModelObj.ProdList.Sum(x => x.FLATDISCOUNT);
                if (TrnMainBaseModelObj.TOTALFLATDISCOUNT > 0)
                {
                    // When there is a flat discount and any row also has its own discount,
                    // OverWriteIndDiscount is set to 0 before the flat value is applied.
                    if (TrnMainBaseModelObj.ProdList.Sum(x => x.INDDISCOUNT) > 0)
                    {
                        TrnMainBaseModelObj.OverWriteIndDiscount = 0;
                    }
                    TrnMainBaseModelObj.FlatDiscountValue = TrnMainBaseModelObj.TOTALFLATDISCOUNT.ToString();
                }
                // The bill is recalculated first, and the quantity and amount totals are then
                // summed from the resulting rows.
                TrnMainBaseModelObj.ReCalculateBill();
                TrnMainBaseModelObj.TotalQuantity = TrnMainBaseModelObj.ProdList.Sum(x => x.Quantity);
                TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
            }
        }
        #endregion
    }
}
