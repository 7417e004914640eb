/*
 * View model for an account voucher screen: the user picks a voucher mode and a cash or bank
 * account (TRNAC), then enters journal lines in TrntranList. The mode is stored in the
 * transaction's TRNMODE; selectedVoucherType reads it back, and OnSelectedVTypeChanged maps each
 * mode to the label, header and pair of account lists the view binds. SaveMethod checks the header
 * and lines, asks for confirmation, runs interest calculation per line, sets the totals and saves
 * a clone of the lines with the "accountbase" preparation. On success it offers printing and
 * resets through UndoMethod. LoadVoucher and forLoad restore the grid, mode and selected account
 * for an existing voucher.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibrary.Models;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.UserInterfaces.Transaction;
using POS.ViewModel.Transaction.Account_Transaction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace POS.ViewModel
{
    public class IncomeVoucherViewModel : JournalViewModel
    {
        /// <summary>
        /// Backing field is declared further down. The constructor starts this at Collapsed, and
        /// the expenses subclass collapses it again.
        /// </summary>
        public System.Windows.Visibility ShowTotalAndSupplierInfo

        {
            get { return _ShowTotalAndSupplierInfo; }
            set { _ShowTotalAndSupplierInfo = value; OnPropertyChanged("ShowTotalAndSupplierInfo"); }
        }

        private System.Windows.Visibility _ShowSupplier = Visibility.Collapsed;
        public System.Windows.Visibility ShowSupplier
        {
            get { return _ShowSupplier; }
            set { _ShowSupplier = value; OnPropertyChanged("ShowSupplier"); }
        }

        private string _lblTrnAc;
        public string lblTrnAc
        {
            get { return _lblTrnAc; }
            set { _lblTrnAc = value; OnPropertyChanged("lblTrnAc"); }
        }

        private string _accountListHeader;
        public string accountListHeader
        {
            get { return _accountListHeader; }
            set { _accountListHeader = value; OnPropertyChanged("accountListHeader"); }
        }

        /// <summary>
        /// Public so that subclass overrides and OnSelectedVTypeChanged can read the raw value
        /// without running the getter, which has side effects.
        /// </summary>
        public string _selectedVoucherType;

        public virtual string selectedVoucherType
        {
            get
            {
                // A stored TRNMODE always overrides the cached field, so a loaded voucher displays
                // its saved mode.
                if ((TrnMainBaseModelObj as TTrnMain).TRNMODE != null)
                {
                    _selectedVoucherType = (TrnMainBaseModelObj as TTrnMain).TRNMODE;
                }
                // Here an empty mode becomes "Income Voucher" for every voucher type. The first
                // read therefore also fills the label, header and both lists, and writes TRNMODE.
                if (string.IsNullOrEmpty(_selectedVoucherType))
                {
                    _selectedVoucherType = "Income Voucher";
                    lblTrnAc = "Cash/Bank:"; accountListHeader = "Income a/c";
                    trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                    accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(AllAccountList);
                    (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Income Voucher";
                }
                return _selectedVoucherType;
            }

            set
            {
                _selectedVoucherType = value;
                // The field is assigned before OnSelectedVTypeChanged runs, because that method
                // branches on _selectedVoucherType rather than on the setter argument.
                OnSelectedVTypeChanged();
                base.OnPropertyChanged("selectedVoucherType");
            }
        }

        public virtual void OnSelectedVTypeChanged()
        {

            // In each branch, trnAcList is the list for the cash/bank side (TRNAC) and accountList
            // is the list for the other side. Each list is a new copy of the named source list.
            if (_selectedVoucherType == "Party Receipt")
            {
                lblTrnAc = "Cash/Bank:"; accountListHeader = "Party/Income a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CustomerList);

                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Party Receipt";
            }
            else if (_selectedVoucherType == "Bank Withdraw Voucher")
            {
                lblTrnAc = "Cash:"; accountListHeader = "Bank a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashList);
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(BankList);

                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Bank Withdraw Voucher";
            }
            else if (_selectedVoucherType == "Cheque Encash")
            {
                lblTrnAc = "Cash:"; accountListHeader = "Cheque a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashList);
                // Cheque Encash gives the view a null account list, not an empty one.
                accountList = null;
                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Cheque Encash";
            }
            else if (_selectedVoucherType == "Income Voucher")
            {
                lblTrnAc = "Cash/Bank:"; accountListHeader = "Income a/c";
                trnAcList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(CashAndBankList);
                accountList = new System.Collections.ObjectModel.ObservableCollection<TAcList>(AllAccountList);
                (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Income Voucher";
            }
            OnPropertyChanged("lblTrnAc");
            OnPropertyChanged("accountListHeader");
        }

        private TAcList _selectedTrnAc;
        public TAcList selectedTrnAc
        {
            get
            {

                // The selection is re-resolved from TRNAC on each read when both TRNAC and the
                // list are set. For example, after loading or a mode change it follows the
                // transaction's account, and it becomes null if that ACID is not in the current
                // list. Otherwise the cached value is returned.
                if ((TrnMainBaseModelObj as TTrnMain).TRNAC != null && _trnAcList != null)
                {
                    _selectedTrnAc = _trnAcList.Where(x => x.ACID == ((TrnMainBaseModelObj as TTrnMain)).TRNAC).FirstOrDefault();
                }
                return _selectedTrnAc;
            }
            set
            {
                _selectedTrnAc = value;
                // TRNAC and PARAC both receive the same ACID. Assigning null clears only the
                // cached field and leaves TRNAC unchanged, so a non-null TRNAC is resolved again
                // on the next read.
                if (_selectedTrnAc != null)
                {
                    (TrnMainBaseModelObj as TTrnMain).TRNAC = _selectedTrnAc.ACID;
                    (TrnMainBaseModelObj as TTrnMain).PARAC = _selectedTrnAc.ACID;
                }
                base.OnPropertyChanged("selectedTrnAc");

                if (_selectedTrnAc != null)
                {
                    // The balance is fetched on the thread pool without awaiting it, so the setter
                    // returns before BALANCE is written. The result is stored on the selected
                    // TAcList item itself, using the current fiscal year and the global division.
                    Task.Run(async () => _selectedTrnAc.BALANCE = await daTran.getAccountBalance(_selectedTrnAc.ACID, ImsPosLibraryCore.Helper.GlobalClass.CurFiscalYear.PhiscalID, ImsPosLibraryCore.Helper.GlobalClass.DIVISION));
                }
            }
        }







        public System.Collections.ObjectModel.ObservableCollection<TSubLedgerTran> _tempList;
        private System.Collections.ObjectModel.ObservableCollection<TAcList> _trnAcList;
        public System.Collections.ObjectModel.ObservableCollection<TAcList> accountList
        {
            get { return _accountList; }
            set { _accountList = value; OnPropertyChanged("accountList"); }
        }
        private System.Collections.ObjectModel.ObservableCollection<TAcList> _accountList;
        public System.Collections.ObjectModel.ObservableCollection<TAcList> trnAcList
        {
            get { return _trnAcList; }
            set { _trnAcList = value; OnPropertyChanged("trnAcList"); }
        }
        /// <summary>
        /// This is a plain auto-property with no change notification. Replacing the collection
        /// after the view has bound to it does not update the view. The constructors assign it
        /// before returning.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> voucherTypeList { get; set; }

        public RelayCommand RemoveSubledgerList { get; set; }
        public RelayCommand RemoveTrnTranRowCommand { get; set; }

        /// <summary>
        /// Each read of this property creates a new command that routes to InterestCalculation.
        /// </summary>
        public RelayCommand CheckInterestCalucation { get { return new RelayCommand(InterestCalculation); } }

        private System.Windows.Visibility _ShowTotalAndSupplierInfo;
        private bool _IsReadyOnlyTotalBalance;
        /// <summary>
        /// The mode list is filled only for IncomeVoucher transactions. Subclasses may replace it.
        /// SelectedRow and SelectedSubLedgertran start as empty objects.
        /// </summary>
        public IncomeVoucherViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype, "")
        {
            ShowTotalAndSupplierInfo = Visibility.Collapsed; SelectedRow = new TrnTran();
            SelectedSubLedgertran = new TSubLedgerTran();
            voucherTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();
            if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.IncomeVoucher)
            {
                voucherTypeList.Add("Income Voucher");
                voucherTypeList.Add("Party Receipt");
                voucherTypeList.Add("Bank Withdraw Voucher");
                voucherTypeList.Add("Cheque Encash");
            }

            RemoveSubledgerList = new RelayCommand(ExecuteRemoveSubledgerList);

            // Subledgers are shown only when the global setting equals 1. Any other value hides
            // them.
            SubledgerVisible = GlobalSetting.GblShowSubledger == 1 ? true : false;
        }

        void ExecuteRemoveSubledgerList(object obj)
        {
            Subledgers.Clear();
        }

        public override void RepositoryChanged()
        {
            // Re-runs the mode mapping, so the bound lists are copied again from the current
            // CashAndBankList, CustomerList, BankList and the others.
            OnSelectedVTypeChanged();
        }

        public override void PrintMethod(object obj)
        {
            // The built-in JVPrint layout is used only when no RDL print format exists for this
            // voucher type's default prefix. Otherwise printing goes to the base class.
            if (RdlPrintFormatDataAccess.Instance.GetPrintFormat(ImsPosLibraryCore.Helper.GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), TrnMainBaseModelObj.VoucherType.ToString()).Count == 0)
            {
                // The printed lines come from GetTranList for this voucher type, not from the
                // on-screen grid. The amount in words is the sum of their debits; for example,
                // lines with DRAMNT 300 and 200 print the words for 500.
                var dataacess = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { ConnString = ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString }.GetTranList(TrnMainBaseModelObj.VoucherType);

                JVPrint obj1 = new JVPrint()
                {
                    CompanyName = ImsPosLibraryCore.Helper.GlobalClass.company.NAME,
                    CompanyAddress = ImsPosLibraryCore.Helper.GlobalClass.company.ADDRESS,
                    CompanyPan = ImsPosLibraryCore.Helper.GlobalClass.company.VAT,
                    InvoiceTitle = (TrnMainBaseModelObj as TTrnMain).TRNMODE,
                    VoucherNoCaption = "Voucher No. #",
                    TranMain = TrnMainBaseModelObj,
                    TranDetails = dataacess.ToList(),
                    InWords = ImsPosLibraryCore.Helper.GlobalClass.GetNumToWords(dataacess.Sum(x => x.DRAMNT)),

                };
                obj1.Print();

            }
            else
                base.PrintMethod(obj);
        }

        /// <summary>
        /// Builds a blank transaction for the same journal type and prefix, keeps the selected
        /// division, and then clears the remaining state.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new ImsPosLibraryCore.Models.TrnMainBaseModel(this.JournalType, this.Voucherprefix);
            if (this.selectedDivision != null) (TrnMainBaseModelObj as TTrnMain).DIVISION = selectedDivision.INITIAL;
            forUndo();
            UndoForRemaining();
            return false;
        }

        /// <summary>
        /// Setting the mode to null matches no branch, so the lists stay until the getter's default
        /// runs on the next read. Discontinued accounts are dropped from trnAcList, and the total
        /// is set to zero. FocusedElement is set to the voucher number and then back to 0, the same
        /// pattern SaveMethod uses for its focus requests.
        /// </summary>
        public void UndoForRemaining() { selectedVoucherType = null; selectedTrnAc = null; trnAcList?.RemoveDiscontinuedAccount(); totalAmount = 0; FocusedElement = (short)FocusElements.VoucharNo; FocusedElement = 0; }

        /// <summary>
        /// These values match the numbers SaveMethod assigns directly: 3 for the account, 4 for the
        /// name, and 5 for the voucher type.
        /// </summary>
        public enum FocusElements
        {
            VoucharNo = 1,
            BillNo = 2,
            trnac = 3,
            receiveFrom = 4,
            VoucherType = 5
        }

        public override void SaveMethod(object obj)
        {
            // This flag is set before any check, so it remains true even when validation returns
            // early.
            IsForeignCurrency = true;
            // Income and expenses vouchers need a selected account with an ACID and a non-empty
            // BILLTO name. A failure moves focus to the account (3) or name (4) field and stops
            // the save.
            if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.IncomeVoucher ||
                (TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.ExpensesVoucher)
            {

                if ((selectedTrnAc) != null)
                {
                    if (((selectedTrnAc)).ACID == null)
                    {
                        MessageBox.Show("Incomplete Voucher Detail.Please enter the account detail. ");
                        FocusedElement = 3;
                        FocusedElement = 0;
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Incomplete Voucher Detail.Please enter the account detail. ");
                    FocusedElement = 3;
                    FocusedElement = 0;
                    return;
                }

                if (string.IsNullOrEmpty(((TrnMainBaseModelObj as TTrnMain)).BILLTO))
                {
                    MessageBox.Show("Incomplete Voucher Detail.Please enter the Name. ");
                    FocusedElement = 4;
                    FocusedElement = 0;
                    return;
                }
            }
            else if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.PaymentVoucher || (TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.PartyReceipt)
            {
                if (string.IsNullOrEmpty(selectedVoucherType))
                {
                    MessageBox.Show("Incomplete Entry Detail.Please enter the Party Type. ");
                    FocusedElement = 5;
                    FocusedElement = 0;
                    return;
                }
                if ((selectedTrnAc) != null)
                {
                    if (((selectedTrnAc)).ACID == null)
                    {
                        MessageBox.Show("Incomplete Entry Detail.Please enter the Party Name. ");
                        FocusedElement = 3;
                        FocusedElement = 0;
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Incomplete Entry Detail. Please enter the Party Name. ");
                    FocusedElement = 3;
                    FocusedElement = 0;
                    return;
                }
            }



            // The confirmation prompt comes after the header checks but before the line checks. A
            // line error found after the user answers Yes still stops the save.
            if (MessageBox.Show("You are going to save the transaction. Do you want to continue?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            try
            {
                // Only rows with an AccountItem are checked. Such a row needs CRAMNT or DRAMNT
                // above zero, so a row with CR 0 and DR 0, or with only negative amounts, stops
                // the save. Subledger rows that have an item are checked the same way.
                foreach (TrnTran row in TrntranList)
                {
                    if (row.AccountItem != null)
                    {
                        if (row.CRAMNT <= 0 && row.DRAMNT <= 0)
                        {
                            MessageBox.Show("Amount has not been Specified for one or more Item.Please specify the valid amount. ");
                            return;
                        }
                        if (row.SubledgerTranList.Count > 0)
                        {
                            foreach (TSubLedgerTran SRow in row.SubledgerTranList)
                            {
                                if (SRow.SubledgerItem != null && SRow.DRAMNT <= 0 && SRow.CRAMNT <= 0)
                                {
                                    MessageBox.Show("Amount has not been Specified for one or more Item in subLedgerList.Please specify the valid amount. ");
                                    return;
                                }
                            }
                        }
                    }
                }

                // This is a fallback for when the getter still returns an empty mode: TRNMODE is
                // then set from the voucher type alone.
                if (string.IsNullOrEmpty(selectedVoucherType))
                {
                    if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.IncomeVoucher)
                    {
                        (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Income Voucher";
                    }
                    else if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.ExpensesVoucher)
                    {
                        (TrnMainBaseModelObj as TTrnMain).TRNMODE = "Expenses Voucher";
                    }
                }

                try
                {

                    CommonValuesForSaveTrnmain();
                    // Totals start as the credit sum; e.g. credits 0 with debits 500 yield 0 here,
                    // and TOTAMNT and NETAMNT then both become 500.
                    TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.NETAMNT = TrntranList.Sum(x => x.CRAMNT);
                    // The interest list is cleared so that each save rebuilds it from every line.
                    // InterestCalculation returns at once when the global interest rate is zero,
                    // and may otherwise open a dialog for each line.
                    TrnMainBaseModelObj.InterestCalculationList?.Clear();

                    foreach (var row in TrntranList)
                    {
                        InterestCalculation(row);
                    }
                    if ((TrnMainBaseModelObj as TTrnMain).TOTAMNT == 0)
                    {
                        (TrnMainBaseModelObj as TTrnMain).TOTAMNT = (TrnMainBaseModelObj as TTrnMain).NETAMNT = TrntranList.Sum(x => x.DRAMNT);
                    }
                    // The model receives a clone of the grid lines, so the preparation that
                    // follows works on the clone and not on the rows the grid shows.
                    TrnMainBaseModelObj.TrntranList = ImsPosLibraryCore.Helper.GlobalClass.CloneJson(TrntranList);
                    TrnMainBaseModelObj.PrepareTranList("accountbase");
                    var dataAccess = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { ConnString = ImsPosLibraryCore.Helper.ConnectionDbInfo.ConnectionString, DoSaveProd = false, DoSaveTran = true };
                    FunctionResponse Result = null;
                    // Party receipt and payment vouchers pass GetExtraCondition(), which here
                    // returns "accountbase" and can be overridden. Every other type passes an
                    // empty string.
                    if ((TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.PartyReceipt || (TrnMainBaseModelObj as TTrnMain).VoucherType == VoucherTypeEnum.PaymentVoucher)
                    {
                        Result = dataAccess.SaveData(GetExtraCondition());


                    }
                    else
                    {
                        Result = dataAccess.SaveData("");

                    }
                    // Printing is offered before the reset, so it still sees the saved
                    // transaction. After that, the screen switches to New, is cleared through
                    // UndoMethod, and the voucher list is reloaded.
                    if (Result.status == "ok")
                    {
                        if (MessageBox.Show("The Records are successfully saved. Do you want to Print the Document?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            PrintMethod(null);
                        }
                        SetAction(ButtonAction.New, null);
                        UndoMethod(null);
                        GetVoucharlist();
                    }
                    else
                    {
                        // On a non-ok status the result text is shown and the entered voucher
                        // stays on screen.
                        MessageBox.Show(Result.result.ToString());
                    }

                }
                catch (Exception ex1)
                {
                    // Failures in the save steps, including those InterestCalculation rethrows,
                    // are shown here and leave the screen's data in place.
                    MessageBox.Show(ex1.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public override void forLoad()
        {
            // After the base load, the mode is assigned through the setter so that the lists match
            // the loaded voucher. The loaded TRNAC is then checked against trnAcList as a
            // discontinued account, and the selectedTrnAc notification makes the getter resolve it
            // again.
            base.forLoad();
            selectedVoucherType = (TrnMainBaseModelObj as TTrnMain).TRNMODE;
            trnAcList.CheckDiscontinuedAccount((TrnMainBaseModelObj as TTrnMain)?.TRNAC); OnPropertyChanged("selectedTrnAc");
        }

        /// <summary>
        /// The grid shows the lines entered: the cash or bank line (TRNAC) that PrepareTranList
        /// ("accountbase") adds on save is left out, and added again when the voucher is saved.
        /// </summary>
        public override bool LoadVoucher()
        {
            if (!base.LoadVoucher()) return false;
            TrntranList = new System.Collections.ObjectModel.ObservableCollection<TrnTran>(TrntranList.Where(x => x.A_ACID != (TrnMainBaseModelObj as TTrnMain).TRNAC));
            // The filtered rows form a new collection with no handlers attached, so the
            // collection-changed handler is attached again before SumTotalCommand runs over the
            // filtered lines.
            TrntranList.CollectionChanged += TrntranList_CollectionChanged;
            SumTotalCommand.Execute(null);
            return true;
        }

        protected override string GetExtraCondition()
        {
            // The same "accountbase" key that SaveMethod passes to PrepareTranList.
            return "accountbase";
        }

        /// <summary>
        /// Two kinds of callers reach this method. A view event passes an EventCommandParameter,
        /// and the amount is read from the source TextBox's text. SaveMethod passes a TrnTran, and
        /// the amount is its CRAMNT, so a debit-only line passes 0. The dialog opens only when
        /// DispalyInterestCalculated returns true, but PartyAmtForPayment runs and its results are
        /// appended to the model's interest list either way.
        /// </summary>
        public void InterestCalculation(object obj)
        {
            if (GlobalSetting.InterestRate == 0) return;

            try
            {
                decimal value = 0;
                TrnTran item;
                if (obj is ImsPosLibrary.Models.EventCommandParameter)
                {
                    ImsPosLibrary.Models.EventCommandParameter val = obj as ImsPosLibrary.Models.EventCommandParameter;
                    item = val.CommandParameter as TrnTran;

                    // If the text does not parse, TryParse leaves value at 0, and that 0 is handed
                    // to the interest view model.
                    decimal.TryParse(((val.e as System.Windows.RoutedEventArgs).Source as System.Windows.Controls.TextBox).Text, out value);
                }
                else
                {
                    item = obj as TrnTran;
                    value = item.CRAMNT;
                }
                if (TrnMainBaseModelObj.InterestCalculationList == null)
                    TrnMainBaseModelObj.InterestCalculationList = new List<Interest>();


                wInterestCalculate window = new wInterestCalculate();
                InterestCalculationViewModel dataContext = new InterestCalculationViewModel(item, value, this, window);
                window.DataContext = dataContext;
                if (dataContext.DispalyInterestCalculated())
                    window.ShowDialog();

                dataContext.PartyAmtForPayment();
                TrnMainBaseModelObj.InterestCalculationList.AddRange(dataContext.InterestCalculationList);

            }
            catch (Exception ex)
            {

                // The exception is rethrown as a new Exception that carries only the original
                // message, without its type or inner exception.
                throw new Exception(ex.Message);
            }
        }
    }

}
