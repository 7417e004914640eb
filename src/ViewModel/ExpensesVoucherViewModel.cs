/*
 * Specialises the income voucher screen for expense-side vouchers by swapping the voucher modes
 * offered and the account lists each mode binds. The selectedVoucherType getter reads the mode
 * back from the transaction's TRNMODE. On an expenses voucher with no mode yet, it defaults to
 * "Expenses Voucher". The setter runs OnSelectedVTypeChanged, which picks the label, header,
 * source list and counter list for the mode and writes the mode back to TRNMODE. UndoMethod builds
 * a blank transaction and then clears the inherited screen state through forUndo and
 * UndoForRemaining.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using System.Windows;

namespace POS.ViewModel
{
    public class ExpensesVoucherViewModel : IncomeVoucherViewModel
    {
        public override string selectedVoucherType
        {
            get
            {
                // TRNMODE wins over the cached field, so a loaded voucher shows its stored mode
                // and not a value left over from an earlier selection.
                if ((TrnMainBaseModelObj as TTrnMain).TRNMODE != null)
                    {
                    _selectedVoucherType = (TrnMainBaseModelObj as TTrnMain).TRNMODE;

                    }
                // The default applies only to ExpensesVoucher transactions. For any other voucher
                // type an empty mode is returned as is, and no lists are set. The first read of
                // this getter sets the lists as a side effect.
                if (string.IsNullOrEmpty(_selectedVoucherType) && (TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.ExpensesVoucher)
                {
                    _selectedVoucherType = "Expenses Voucher";
                    lblTrnAc = "Cash/Bank:"; accountListHeader = "Expenses a/c";
                    trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                    accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(AllAccountList);
                    (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Expenses Voucher";
                }
                return _selectedVoucherType;
            }

            set
            {
                _selectedVoucherType = value;
                OnSelectedVTypeChanged();
                base.OnPropertyChanged("selectedVoucherType");
            }
        }

        public override void OnSelectedVTypeChanged()
        {
            // The strings must match the entries added to voucherTypeList exactly. A value
            // matching no branch, such as the null that UndoForRemaining assigns, leaves the
            // lists, labels and TRNMODE as they were. Each branch copies its source list into a
            // new collection, so the bound lists are separate collection objects from
            // CashAndBankList and the others.
            if (_selectedVoucherType == "Party Payment")
            {
                lblTrnAc = "Cash/Bank:"; accountListHeader = "Party/Expenses a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(SupplierList);

                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Party Payment";
            }
            else if (_selectedVoucherType == "Bank Deposit Voucher")
            {
                lblTrnAc = "Cash/Cheque:"; accountListHeader = "Bank a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashList);
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(BankList);

                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Bank Deposit Voucher";
            }
            else if (_selectedVoucherType == "Cash Transfer")
            {
                lblTrnAc = "Transfer From:"; accountListHeader = "TransferTo";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);

                // Cash Transfer offers the same cash and bank accounts on both the "from" and "to"
                // sides.
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Cash Transfer";
            }
            else if (_selectedVoucherType == "Expenses Voucher")
            {
                lblTrnAc = "Cash/Bank:"; accountListHeader = "Expenses a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(AllAccountList);
                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Expenses Voucher";
            }
            OnPropertyChanged("lblTrnAc");
            OnPropertyChanged("accountListHeader");
        }

        public ExpensesVoucherViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype)
        {
            voucherTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();
            // The base constructor already built a mode list for income vouchers. This replaces it
            // with a new list that is filled only for ExpensesVoucher, so any other type gets an
            // empty mode list.
            if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.ExpensesVoucher)
            {
                voucherTypeList.Add("Expenses Voucher");
                voucherTypeList.Add("Party Payment");
                voucherTypeList.Add("Bank Deposit Voucher");
                voucherTypeList.Add("Cash Transfer");
                ShowTotalAndSupplierInfo = System.Windows.Visibility.Collapsed;
            }
        }

        public override bool UndoMethod(object obj)
        {
            // A fresh transaction is built with the current journal type and prefix. The division
            // is copied only when one is selected. The call returns false after resetting the
            // remaining screen state.
            TrnMainBaseModelObj = new ImsPosLibraryCore.Models.TrnMainBaseModel(this.JournalType, this.Voucherprefix);
            if (this.selectedDivision != null) (TrnMainBaseModelObj as TTrnMain).DIVISION = selectedDivision.INITIAL;
            forUndo();
            UndoForRemaining();
            return false;
        }

    }
}
