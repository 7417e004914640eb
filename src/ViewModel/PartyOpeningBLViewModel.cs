/*
 * Opening balance entry restricted to party accounts, built on AccountOpeningBLViewModel. The
 * constructor sets the voucher type and its default prefix, labels the account field and loads
 * only accounts whose ACID starts with PA and whose TYPE is A. UndoMethod resets the entry to an
 * empty party opening balance voucher.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Windows;
namespace POS.ViewModel {
    internal class PartyOpeningBLViewModel : AccountOpeningBLViewModel {
        #region Constructor

        public PartyOpeningBLViewModel(VoucherTypeEnum vt) : base(vt) {
            // Reassigned after the base constructor, with the prefix looked up for the same
            // voucher type.
            JournalType = vt;
            Voucherprefix = GlobalClass.GetVoucherDefaultPrefix(vt);
            LabelText = "Party :";
            AccountList = GetAcListWithOnlyPA();
        }

        #endregion

        #region Method(Human made)

        public override bool UndoMethod(object obj) {
            // Always a PartyOpeningBalance voucher, whatever type the constructor received.
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.PartyOpeningBalance, "", null);
            SelectedAccount = null;
            DebitCheck = true;
            CreditCheck = false;
            Amount = Decimal.Zero;
            TrnTranList =new ObservableCollection<TrnTran>();
            // The new collection needs its own handler; the one attached earlier stays on the
            // replaced list.
            TrnTranList.CollectionChanged += TrnTranList_CollectionChanged;
            // Outside View mode the voucher number is cleared; in View mode the displayed number
            // is kept.
            if (_action.Mode() != ButtonAction.View) {
                vn = 0;
                VnString = string.Empty;
            }
            FocusedElement = 1;
            return false;
        }

        /// <summary>
        /// Opens its own connection and is called only from the constructor, so the list is loaded
        /// once per view model.
        /// </summary>
        private ObservableCollection<TAcList> GetAcListWithOnlyPA() {
            using (var co=new SqlConnection(GlobalClass.DataConnectionString)) {
                co.Open();
                return
                    new ObservableCollection<TAcList>(co.Query<TAcList>(
                        "SELECT * FROM RMD_ACLIST WHERE ACID LIKE 'PA%' AND TYPE='A'"));
            }
        }
        #endregion
    }
}
