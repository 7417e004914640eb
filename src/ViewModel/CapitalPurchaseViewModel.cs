/*
 * Keeps a capital purchase voucher: purchased items are debit rows in TrntranList, and the credit
 * side is built apart in CreditTranList through AddCreditTran and LoadCreditTran. CrTotal follows
 * that list through its CollectionChanged handler, and edits to debit amounts recompute the gross,
 * taxable, VAT and net amounts. SaveMethod requires CrTotal to equal netAmount within 0.01. It
 * then rebuilds the model's transaction list in this order: debit rows, a VAT debit row, credit
 * rows, a discount credit row. LoadVoucher splits stored rows back into the two lists and leaves
 * out the VAT and discount rows that saving adds.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    public class CapitalPurchaseViewModel: ExpensesVoucherViewModel
    {
        /// <summary>
        /// Sum of CRAMNT over CreditTranList, set by the collection handler and by LoadVoucher;
        /// SaveMethod compares it with netAmount.
        /// </summary>
        public decimal CrTotal
        {
            get { return _CrTotal; }
            set
            {
                _CrTotal = value;
                OnPropertyChanged("CrTotal");
            }
        }
        public decimal DrTotal
        {
            get { return _DrTotal; }
            set
            {
                _DrTotal = value;
                OnPropertyChanged("DrTotal");
            }
        }
        private Visibility _ShowVoucherType;
      
            public Visibility ShowVoucherType
            {
                get { return _ShowVoucherType; }
                set
                {
                    _ShowVoucherType = value;
                    OnPropertyChanged("ShowVoucherType");
                }
            }

        private Visibility _ShowReceiveFrom;

        public Visibility ShowReceiveFrom
        {
            get { return _ShowReceiveFrom; }
            set
            {
                _ShowReceiveFrom = value;
                OnPropertyChanged("ShowReceiveFrom");
            }
        }

       
        private TrnTran _SelectedRow;
       
        private TrnTran _CreditTran = new TrnTran();
        public TrnTran CreditTran
        {
            get { return _CreditTran; }
            set
            {
                _CreditTran = value;
                OnPropertyChanged("CreditTran");
            }
        }

        /// <summary>
        /// Backing list for the credit side; only the list currently assigned raises the handler
        /// that keeps CrTotal current.
        /// </summary>
        private ObservableCollection<TrnTran> _CreditTranList;
        public ObservableCollection<TrnTran> CreditTranList
        {
            get { return _CreditTranList; }
            set
            {
                // Detach from the old list so its later changes no longer overwrite CrTotal; the
                // new value must not be null, because the handler is attached without a check.
                if (_CreditTranList != null)
                {
                    _CreditTranList.CollectionChanged -= CreditTranList_CollectionChanged;
                }
                _CreditTranList = value;
                _CreditTranList.CollectionChanged += CreditTranList_CollectionChanged;
                OnPropertyChanged("CreditTranList");
            }
        }

       
        private decimal _CrTotal;
        private decimal _DrTotal;

        /// <summary>
        /// A new command object is built on each read, bound to AddCreditTran.
        /// </summary>
        public RelayCommand AddCreditTranCommand
        {
            get { return new RelayCommand(AddCreditTran); }
        }

        public RelayCommand LoadCreditTranCommand
        {
            get { return new RelayCommand(LoadCreditTran); }
        }

        public CapitalPurchaseViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype)
        {
            // Voucher type and receive-from fields are hidden for this voucher, while supplier and
            // total panels are shown.
            ShowVoucherType = Visibility.Collapsed;
            ShowReceiveFrom = Visibility.Collapsed;
            ShowTotalAndSupplierInfo = Visibility.Visible;
            ShowSupplier = Visibility.Visible;
            // Assigning through the property attaches the CrTotal handler before any credit row
            // can be added.
            CreditTranList = new ObservableCollection<TrnTran>();
            LoadAccountList();
            // Reload the account lists whenever the shared repository signals a change.
            StaticCollection.RepositoryChanged += StaticCollection_RepositoryChanged;
        }

        void StaticCollection_RepositoryChanged(object sender, EventArgs e)
        {
            LoadAccountList();
        }

        /// <summary>
        /// Adds the credit row being edited to CreditTranList and can copy a party account's
        /// details into the supplier fields.
        /// </summary>
        private void AddCreditTran(object obj)
        {
            //supplier detail
            {
                // Account ids starting with "PA" lead to the party question; other accounts skip
                // it and leave the supplier fields as they are.
                if (CreditTran.A_ACID.StartsWith("PA"))
                {
                    var result = MessageBox.Show("Selected Credit account is a Party. Is this party also the supplier of items being purchased?",
                        "Capital Purchase", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        SupplierName = CreditTran.ACNAME;
                        SupplierAddress = CreditTran.AccountItem.ADDRESS;
                       SupplierVat = CreditTran.AccountItem.VATNO;
                    }
                }
            }
            // A copy is added rather than the edited instance, so resetting CreditTran below
            // leaves the listed row intact; the Add fires CollectionChanged, which updates
            // CrTotal.
            CreditTranList.Add(new TrnTran { A_ACID = CreditTran.A_ACID, CRAMNT = CreditTran.CRAMNT, NARATION = CreditTran.NARATION, AccountItem = CreditTran.AccountItem });

            CreditTran = new TrnTran();

        }

        /// <summary>
        /// Moves a clicked credit row back into the editor for change. Example: rows of 500 and 300
        /// give CrTotal 800; loading the 300 row drops CrTotal to 500 until AddCreditTran adds it
        /// again.
        /// </summary>
        private void LoadCreditTran(object obj)
        {
            if (obj != null)
            {
                CreditTran = obj as TrnTran;
                // AccountItem is looked up again by ACID, and First requires a matching entry in
                // trnAcList.
                CreditTran.AccountItem = trnAcList.First(x => x.ACID == (CreditTran?.A_ACID ?? ""));
                CreditTranList.Remove(CreditTran);
            }
        }
        
        private void CreditTranList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CrTotal = CreditTranList.Sum(x => x.CRAMNT);
        }

        /// <summary>
        /// Credit accounts are cash and bank accounts followed by suppliers; the debit grid offers
        /// every account.
        /// </summary>
        public void LoadAccountList()
        {
            lblTrnAc = "Credit Account:";
            accountListHeader = "Capital A/C";
            var tempList = CashAndBankList.ToList();
            tempList.AddRange(SupplierList);
            trnAcList = new ObservableCollection<TAcList>(tempList);
            accountList = new ObservableCollection<TAcList>(AllAccountList);

        }
        /// <summary>
        /// Recomputes the voucher figures from the debit grid. Example: debits summing to 1000,
        /// flat discount 100 and nonTaxableAmount 0 give taxable 900; at a VATRate of 0.13 VAT is
        /// 117 and net is 1017.
        /// </summary>
        protected override void SelectedRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //grid sum of total amount
            if (e.PropertyName == "DRAMNT" || e.PropertyName == "CRAMNT")
            {

                Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                totalQuantity = TrntranList.Count();
                grossAmount = TrntranList.Sum(x => x.DRAMNT);
                // When nonTaxableAmount is 0 both branches give the same result; otherwise the
                // non-taxable part is kept out of the VAT base and added back into the net amount.
                taxableAmount = nonTaxableAmount == 0 ? grossAmount - FlatDiscountValue : grossAmount - FlatDiscountValue - nonTaxableAmount;
                vatAmount = (taxableAmount) * GlobalSetting.VATRate;
                netAmount = taxableAmount + nonTaxableAmount + vatAmount;


                // totalAmount reflects whichever column was just edited.
                if (e.PropertyName == "DRAMNT")
                    totalAmount = TrntranList.Sum(x => x.DRAMNT);
                else if (e.PropertyName == "CRAMNT")
                {
                    totalAmount = TrntranList.Sum(x => x.CRAMNT);

                }
            }

        }

        /// <summary>
        /// After the base load, the stored rows are split by side, and the amounts come from the
        /// stored header rather than being recomputed.
        /// </summary>
        public override bool LoadVoucher()
        {
            try
            {
                if (base.LoadVoucher())
                {
                    // VAT rows are left out because SaveMethod appends them again from vatAmount;
                    // keeping them would post VAT twice on the next save.
                    TrntranList = new ObservableCollection<TrnTran>(TrnMainBaseModelObj.TrntranList.Where(x => x.DRAMNT > 0 && x.A_ACID != GlobalSetting.VATAc));
                    // Discount rows are left out for the same reason, since SaveMethod adds them
                    // from FlatDiscountValue.
                    CreditTranList = new ObservableCollection<TrnTran>(TrnMainBaseModelObj.TrntranList.Where(x => x.CRAMNT > 0 && x.A_ACID != GlobalSetting.DiscountAc));


                    grossAmount = TrnMainBaseModelObj.TOTAMNT;
                    FlatDiscountValue = TrnMainBaseModelObj.DCAMNT;
                    taxableAmount = TrnMainBaseModelObj.TAXABLE;
                    nonTaxableAmount = TrnMainBaseModelObj.NONTAXABLE;
                    vatAmount = TrnMainBaseModelObj.VATAMNT;
                    netAmount = TrnMainBaseModelObj.NETAMNT;

                    SupplierName = TrnMainBaseModelObj.BILLTO;
                    SupplierAddress = TrnMainBaseModelObj.BILLTOADD;
                   // The supplier VAT number is read from BILLTOTEL, the same field SaveMethod
                   // writes it to.
                   SupplierVat = TrnMainBaseModelObj.BILLTOTEL;
                    // A collection built from an existing sequence raises no CollectionChanged, so
                    // CrTotal is set here directly.
                    CrTotal = CreditTranList.Sum(x => x.CRAMNT);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        public override void NewMethod(object obj)
        {
            base.NewMethod(obj);
            // Sets VMODE to 3 on the new voucher after the base setup.
            TrnMainBaseModelObj.VMODE = 3;
        }

        /// <summary>
        /// Validates the balance and the row amounts, writes debit, VAT, credit and discount rows
        /// with the header figures into the model, and saves only transaction data.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                //first check if total cr and total dr are equal, else return...
                if (Math.Abs(CrTotal - netAmount) >= 0.01M)
                {
                    MessageBox.Show("Total Credit & Total Debit amount does not match. Please check you entry and try again." + Environment.NewLine + " Total Credit : " + CrTotal.ToString("#.####") + Environment.NewLine + " Total Debit : " + netAmount.ToString("#.####"), "Capital Purchase Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Focus is set to Supplier and then reset to None, so the same target can be
                    // requested again later.
                    FocusedElement = (short)FocusIndex.Supplier;
                    FocusedElement = (short)FocusIndex.None;
                    return;
                }
                foreach (var row in TrntranList)
                {
                    // A row with an account but no positive amount on either side blocks the save;
                    // rows without an account are copied as they are.
                    if (row.AccountItem != null && row.CRAMNT <= 0 && row.DRAMNT <= 0)
                    {
                        MessageBox.Show("Amount has not been Specified for one or more Item.Please specify the valid amount. ");
                        return;
                    }
                }
                // The model list is rebuilt from scratch with copies, so the grid rows are not
                // shared with the saved model.
                TrnMainBaseModelObj.TrntranList = new ObservableCollection<TrnTran>();
                foreach (var row in TrntranList)
                {
                    TrnMainBaseModelObj.TrntranList.Add(new TrnTran { A_ACID = row.A_ACID, CRAMNT = row.CRAMNT, DRAMNT = row.DRAMNT, NARATION = row.NARATION, AccountItem = row.AccountItem }); ;
                }

                if (vatAmount > 0)
                {
                    TrnMainBaseModelObj.TrntranList.Add(new TrnTran
                    {
                        A_ACID = GlobalSetting.VATAc,
                        CRAMNT = 0,
                        DRAMNT = vatAmount,
                        AccountItem = new TAcList { ACID = GlobalSetting.VATAc, ACNAME = "VAT A/C" }
                    });
                }
                foreach (var row in CreditTranList)
                {
                    TrnMainBaseModelObj.TrntranList.Add(new TrnTran { A_ACID = row.A_ACID, CRAMNT = row.CRAMNT, DRAMNT = row.DRAMNT, NARATION = row.NARATION, AccountItem = row.AccountItem });
                }

                if (FlatDiscountValue > 0)
                {
                    TrnMainBaseModelObj.TrntranList.Add(new TrnTran
                    {
                        A_ACID = GlobalSetting.DiscountAc,
                        CRAMNT = FlatDiscountValue,
                        DRAMNT = 0,
                        AccountItem = new TAcList { ACID = GlobalSetting.DiscountAc, ACNAME = "Discount A/C" }
                    });

                }
                // Common header values are filled first, then the purchase-specific totals and
                // supplier fields are written over the model.
                CommonValuesForSaveTrnmain();
                TrnMainBaseModelObj.BILLTO = SupplierName;
                TrnMainBaseModelObj.BILLTOADD = SupplierAddress;
                TrnMainBaseModelObj.BILLTOTEL = SupplierVat;
                TrnMainBaseModelObj.VATAMNT = vatAmount;
                TrnMainBaseModelObj.DCAMNT = FlatDiscountValue;
                TrnMainBaseModelObj.TAXABLE = taxableAmount;
                TrnMainBaseModelObj.NONTAXABLE = nonTaxableAmount;
                TrnMainBaseModelObj.TOTAMNT = grossAmount;
                TrnMainBaseModelObj.NETAMNT = netAmount;
                TrnMainBaseModelObj.PrepareTranList("accountbase");
                TrnmainSaveAndLoad objTrnmainSaveAndLoad = new TrnmainSaveAndLoad(TrnMainBaseModelObj);
                // Only transaction rows are saved; no product data is written for this voucher.
                objTrnmainSaveAndLoad.DoSaveProd = false;
                objTrnmainSaveAndLoad.DoSaveTran = true;
                objTrnmainSaveAndLoad.ConnString = ConnectionDbInfo.ConnectionString;

                FunctionResponse response = objTrnmainSaveAndLoad.SaveData("accountbase");
                if (response.status == "ok")
                {
                    var result = MessageBox.Show(" The Records are successfully saved...Do you want to Print the Document ?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        PrintMethod(null);
                    }

                    // After a successful save the form is reset, and the voucher list is refreshed
                    // to include the new entry.
                    SetAction(ButtonAction.NONE, null);
                    UndoMethod(null);

                    GetVoucharlist();
                }
                else
                {
                    MessageBox.Show(response.result.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the model with a fresh one for the same journal type and prefix, keeping the
        /// selected division, then clears the view; it returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(JournalType, Voucherprefix, null);
            if (selectedDivision != null)
            {
                TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            }
            forUndo();
            UndoForRemaining();
            return false;
        }

        public void UndoForRemaining()
        {
            selectedTrnAc = null;
            totalAmount = 0;
            // Focus is moved to RefNo and back to None, so the same target can be requested again
            // later.
            FocusedElement = (short)FocusIndex.RefNo;
            FocusedElement = (short)FocusIndex.None;
            ClearDataFromView();
        }

        public void ClearDataFromView()
        {
            grossAmount = 0;
            amountDifference = 0;
            totalQuantity = 0;
            FlatDiscountValue = new decimal(0);
            FlatDiscountPercent = new decimal(0);
            taxableAmount = new decimal(0);
            vatAmount = new decimal(0);
            netAmount = new decimal(0);
            nonTaxableAmount = new decimal(0);
            SupplierName = "";
            SupplierAddress = "";
            SupplierVat = "";
            CreditTran = new TrnTran();
            // Clearing fires CollectionChanged, which sets CrTotal back to 0.
            CreditTranList?.Clear();
        }
    }
}
