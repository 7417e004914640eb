/*
 * Drives an account-only voucher form (debit note, credit note, income bill or expense bill) on
 * top of the income-voucher view model. Loading strips the VAT, party and discount lines from the
 * stored voucher into an editable grid and restores the summary amounts. Editing a grid amount
 * recomputes the gross, taxable, VAT and net figures. Saving validates the form, copies those
 * figures into the model, rebuilds the ledger lines from them and stores only transaction lines.
 * After a successful save the form is optionally printed, reset and its voucher list reloaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlClient;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using ImsPosLibrary;
using System.Windows.Threading;
using System.Windows;
using System.ComponentModel;


using System.Data;

using Dapper;
using System.Dynamic;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.Helper;
using ImsPosLibrary.Helpers;

namespace POS.ViewModel
{
    public class DebitNoteAccountBaseViewModel : IncomeVoucherViewModel
    {

        #region Properties
        private bool _HasTrnProdWhileLoad;
        /// <summary>
        /// While true, CanExecuteEdit refuses editing; UndoMethod resets it to false.
        /// </summary>
        public bool HasTrnProdWhileLoad
        {
            get { return _HasTrnProdWhileLoad; }
            set { _HasTrnProdWhileLoad = value; OnPropertyChanged("HasTrnProdWhileLoad"); }
        }
        private ObservableCollection<TAcList> _acList;
        /// <summary>
        /// Filled once in the constructor with every account; each Customer or Supplier selection
        /// reuses it as accountList.
        /// </summary>
        public ObservableCollection<TAcList> acList
        {
            get { return _acList; }
            set { _acList = value; OnPropertyChanged("acList"); }
        }

        public override String selectedVoucherType
        {
            // A non-null TRNMODE on the model wins over the stored field, so the value shown
            // always follows the loaded voucher once a mode is set.
            get
            {
                if (TrnMainBaseModelObj.TRNMODE != null)
                {
                    _selectedVoucherType = TrnMainBaseModelObj.TRNMODE;
                }
                return _selectedVoucherType;
            }
            // Only "Customer" and "Supplier" swap the party list and write TRNMODE; any other
            // value, null included, is only stored and announced.
            set
            {
                _selectedVoucherType = value;
                if (_selectedVoucherType == "Customer")
                {
                    // A new collection is built from CustomerList, so later removals from
                    // trnAcList leave CustomerList as it was.
                    trnAcList = new ObservableCollection<TAcList>(CustomerList);
                    accountList = acList;
                    TrnMainBaseModelObj.TRNMODE = "Customer";
                }
                else if (_selectedVoucherType == "Supplier")
                {
                    trnAcList = new ObservableCollection<TAcList>(SupplierList);
                    accountList = acList;
                    TrnMainBaseModelObj.TRNMODE = "Supplier";
                }
                // The label and header bindings are raised too, since their text depends on the
                // party type.
                OnPropertyChanged("lblTrnAc");
                OnPropertyChanged("accountListHeader");
                OnPropertyChanged("selectedVoucherType");
            }
        }
        #endregion

        #region Constructors

        public DebitNoteAccountBaseViewModel(VoucherTypeEnum vouchertype)
            : base(vouchertype)
        {
            // The form offers exactly two party types, and the supplier panel starts hidden.
            ShowTotalAndSupplierInfo = System.Windows.Visibility.Visible;
            voucherTypeList.Add("Customer");
            voucherTypeList.Add("Supplier");
            acList = GetAcList();
            ShowSupplier = System.Windows.Visibility.Collapsed;
        }

        #endregion

        #region Events
        /// <summary>
        /// Replaces the working model, restores the chosen division, clears the base and local
        /// state, and returns false.
        /// </summary>
        public override Boolean UndoMethod(object obj)
        {
            // The new model takes the voucher type this form was built with.
            TrnMainBaseModelObj = new TrnMainBaseModel(JournalType, "", null);
            if (selectedDivision != null)
            {
                TrnMainBaseModelObj.DIVISION = selectedDivision.INITIAL;
            }
            forUndo();
            UndoForRemaining();
            HasTrnProdWhileLoad = false;
            IsDisplayMessageEnable = false;
            DisplayMessage = "";
            return false;
        }

        public override void forLoad()
        {
            base.forLoad();
            // Reassigning the stored mode runs the setter, which rebuilds trnAcList for that party
            // type before the account check below.
            selectedVoucherType = TrnMainBaseModelObj.TRNMODE;
            trnAcList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.TRNAC);
            OnPropertyChanged("selectedTrnAc");
            // A voucher that carries product lines is rejected and the form is reset, since this
            // form saves no inventory.
            if (TrnMainBaseModelObj.ProdList?.Count > 0)
            {
                MessageBox.Show("This voucher includes inventory.Please use Itembase form to load data", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                ExecuteUndo(null);
            }
        }
        public override bool CanExecuteEdit(object obj)
        {
            if(HasTrnProdWhileLoad)
            {
                return false;
            }
            return base.CanExecuteEdit(obj);
        }

        #region base Method overriding
        /// <summary>
        /// A new collection over the shared account list, so this form can hold it without
        /// replacing the shared list.
        /// </summary>
        private ObservableCollection<TAcList> GetAcList()
        {
            return new ObservableCollection<TAcList>(StaticCollection.AllAccountList);
        }

        public override Boolean LoadVoucher()
        {
            try
            {
                if (base.LoadVoucher())
                {
                   // The VAT, party and discount ledger lines are left out of the editable grid
                   // because save always rebuilds them from vatAmount, netAmount and
                   // FlatDiscountValue. If they were loaded here, saving again would post them twice.
                   TrntranList = new ObservableCollection<TrnTran>(TrnMainBaseModelObj.TrntranList.Where(X=>X.A_ACID!=GlobalSetting.VATAc && X.A_ACID!=TrnMainBaseModelObj.TRNAC && X.A_ACID!=GlobalSetting.DiscountAc));
                    // The grid list was replaced, so the collection-changed handler is attached to
                    // the new instance.
                    TrntranList.CollectionChanged += TrntranList_CollectionChanged;
                    Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                    Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                    // amountDifference is always non-negative; for example, credits 500 and debits
                    // 300 give 200.
                    amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                    grossAmount = TrnMainBaseModelObj.TOTAMNT;
                    FlatDiscountValue = TrnMainBaseModelObj.DCAMNT;
                    taxableAmount = TrnMainBaseModelObj.TAXABLE;
                    nonTaxableAmount = TrnMainBaseModelObj.NONTAXABLE;
                    vatAmount = TrnMainBaseModelObj.VATAMNT;
                    netAmount = TrnMainBaseModelObj.NETAMNT;
                    SupplierName = TrnMainBaseModelObj.BILLTO;
                    SupplierAddress = TrnMainBaseModelObj.BILLTOADD;
                    SupplierVat = TrnMainBaseModelObj.BILLTOPAN;
                    // The total follows the side the grid lines sit on: credits for income bills
                    // and debit notes, debits for expense bills and credit notes. Any other type
                    // keeps its previous totalAmount.
                    if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.IncomeBill || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.DebitNote)
                    {
                        totalAmount = TrntranList.Sum(x => x.CRAMNT);
                    }
                    else if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.ExpenseBill || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote)
                    {
                       
                        totalAmount = TrntranList.Sum(x => x.DRAMNT);
                    }


                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                // The innermost exception message is shown, and a failed load returns false.
                MessageBox.Show(ex.GetBaseException().Message, FormTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        public override void SaveMethod(object obj)
        {
            // Bills need a party account and a bill-to name; notes instead need a party type and a
            // party account. Each failure stops the save before anything is written.
            if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.IncomeBill || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.ExpenseBill   )
                {
                    if (selectedTrnAc != null)
                    {
                        if (selectedTrnAc.ACID == null)
                        {
                            MessageBox.Show("Incomplete Voucher Detail.Please enter the account detail. ");
                            // The focus target is set and then cleared straight away, so each
                            // validation failure issues a fresh focus request.
                            FocusedElement = ElementType.AccountText;
                            FocusedElement = ElementType.None;
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Incomplete Voucher Detail.Please enter the account detail. ");
                        FocusedElement = ElementType.AccountText;
                        FocusedElement = ElementType.None;
                        return;
                    }
                    if (string.IsNullOrEmpty(TrnMainBaseModelObj.BILLTO))
                    {
                        MessageBox.Show("Incomplete Voucher Detail.Please enter the Name. ");
                        FocusedElement = ElementType.SupplierNameText;
                        FocusedElement = ElementType.None;
                        return;
                    }

                }
                else if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.DebitNote || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote)
                {
                    if (string.IsNullOrEmpty(selectedVoucherType))
                    {
                        MessageBox.Show("Incomplete Entry Detail.Please enter the Party Type. ");
                        FocusedElement = ElementType.Account;
                        FocusedElement = ElementType.None;
                        return;
                    }
                    if (selectedTrnAc != null)
                    {
                        if (selectedTrnAc.ACID == null)
                        {
                            MessageBox.Show("Incomplete Entry Detail.Please enter the Party Name. ");
                            FocusedElement = ElementType.AccountText;
                            FocusedElement = ElementType.None;
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Incomplete Entry Detail.Please enter the Party Name. ");
                        FocusedElement = ElementType.AccountText;
                        FocusedElement = ElementType.None;
                        return;
                    }
                }

                try
                {
                    // Rows without an account are ignored. Every row that has one needs a positive
                    // debit or credit, and so does each of its sub-ledger lines that has a
                    // sub-ledger item.
                    foreach (var item in TrntranList)
                    {
				
                        if (item.AccountItem != null)
                        {
                            if (item.CRAMNT <= 0 && item.DRAMNT <= 0)
                            {
                                MessageBox.Show("Amount has not been Specified for one or more Item.Please specify the valid amount. ");
                                return;
                            }
                            if (item.SubledgerTranList.Count > 0)
                            {
                                foreach (var subLedgerItem in item.SubledgerTranList)
                                {
                                    if (subLedgerItem.SubledgerItem != null)
                                    {
                                        if (subLedgerItem.DRAMNT <= 0 && subLedgerItem.CRAMNT <= 0)
                                        {
                                            MessageBox.Show("Amount has not been Specified for one or more Item in subLedgerList.Please specify the valid amount. ");
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                // With no party type chosen, bills get a fixed mode label. Notes never reach here
                // without one, because validation above requires it.
                if (string.IsNullOrEmpty(selectedVoucherType))
                {
                    if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.IncomeBill )
                    {
                        TrnMainBaseModelObj.TRNMODE = "Income Voucher";
                    }
                    else if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.ExpenseBill)
                    {
                        TrnMainBaseModelObj.TRNMODE = "Expenses Voucher";
                    }
                  
                }
               
                    try
                    {
                       
                        CommonValuesForSaveTrnmain();
                        TrnMainBaseModelObj.BILLTO = SupplierName;
                        TrnMainBaseModelObj.BILLTOADD = SupplierAddress;
                        TrnMainBaseModelObj.BILLTOPAN = SupplierVat;
                        TrnMainBaseModelObj.VATAMNT = vatAmount;
                        TrnMainBaseModelObj.DCAMNT = FlatDiscountValue;
                        TrnMainBaseModelObj.TAXABLE = taxableAmount;
                        TrnMainBaseModelObj.NONTAXABLE = nonTaxableAmount;
                        TrnMainBaseModelObj.NETAMNT = netAmount;
                        TrnMainBaseModelObj.TOTAMNT = grossAmount;
                        TrnMainBaseModelObj.NETAMNT = netAmount;
                        // The VAT, party and discount lines below are appended to this cloned list
                        // and not to TrntranList itself.
                        TrnMainBaseModelObj.TrntranList = GlobalClass.CloneJson(TrntranList);

                    // A credit note or expense bill, whose grid lines are debits, debits VAT and
                    // credits the party for the net and the discount account for the flat
                    // discount. Every other type does the reverse: VAT is credited and the party
                    // and the discount are debited.
                    if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.ExpenseBill)
                    {
                        // VAT and discount lines are added only for positive amounts, while the
                        // party line is always added, even when netAmount is 0.
                        if (vatAmount > 0)
                        {
                            TrnMainBaseModelObj.TrntranList.Add(new TrnTran() { A_ACID = GlobalSetting.VATAc, CRAMNT = 0, DRAMNT = vatAmount, AccountItem=new TAcList() { ACID=GlobalSetting.VATAc, ACNAME="VAT A/C" } });
                        }
                        TrnMainBaseModelObj.TrntranList.Add(new TrnTran() { A_ACID = TrnMainBaseModelObj.TRNAC, CRAMNT = netAmount, DRAMNT = 0,NARATION=TrnMainBaseModelObj.REMARKS, AccountItem = new TAcList() { ACID = TrnMainBaseModelObj.TRNAC, ACNAME = "" } });
                        if (FlatDiscountValue > 0)
                        {
                            TrnMainBaseModelObj.TrntranList.Add(new TrnTran() { A_ACID = GlobalSetting.DiscountAc, CRAMNT = FlatDiscountValue, DRAMNT = 0, AccountItem = new TAcList() { ACID = GlobalSetting.DiscountAc, ACNAME = "Discount A/C" } });
                        }
                    }
                    else
                    {
                        // For example, grid credits of 1000 with discount 100, vatAmount 117 and
                        // netAmount 1017 add CR 117 to VAT, DR 1017 to the party and DR 100 to
                        // discount. Both sides then total 1117.
                        if(vatAmount>0)
                        {
                            TrnMainBaseModelObj.TrntranList.Add(new TrnTran() { A_ACID = GlobalSetting.VATAc, CRAMNT = vatAmount, DRAMNT = 0, AccountItem = new TAcList() { ACID = GlobalSetting.VATAc, ACNAME = "VAT A/C" } });
                        }
                        TrnMainBaseModelObj.TrntranList.Add(new TrnTran() { A_ACID = TrnMainBaseModelObj.TRNAC, CRAMNT = 0, DRAMNT = netAmount,NARATION = TrnMainBaseModelObj.REMARKS, AccountItem = new TAcList() { ACID = TrnMainBaseModelObj.TRNAC, ACNAME = "" } });
                        if (FlatDiscountValue > 0)
                        {
                            TrnMainBaseModelObj.TrntranList.Add(new TrnTran() { A_ACID = GlobalSetting.DiscountAc, CRAMNT = 0, DRAMNT = FlatDiscountValue, AccountItem = new TAcList() { ACID = GlobalSetting.DiscountAc, ACNAME = "Discount A/C" } });
                        }
                    }
                    // Called only after every generated line has been appended, so it works on the
                    // complete list.
                    TrnMainBaseModelObj.PrepareTranList("accountbase");
                        // Only the ledger transaction lines are written; product saving is
                        // switched off.
                        TrnmainSaveAndLoad trnMainObj = new TrnmainSaveAndLoad(TrnMainBaseModelObj) { 
                        ConnString = ConnectionDbInfo.ConnectionString,
                            DoSaveProd = false, DoSaveTran = true
                        };
                        FunctionResponse f = null;
                        // Only debit and credit notes pass the extra condition from
                        // GetExtraCondition; bills pass an empty string.
                        if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.DebitNote || TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.CreditNote)
                        {
                             f = trnMainObj.SaveData(GetExtraCondition());
                       }
                       else
                       {
                            f = trnMainObj.SaveData("");
                        }
                        if (f.status == "ok")
                        {
                            // Printing comes before UndoMethod because PrintMethod reads the
                            // voucher number, division and fiscal id from the current model, which
                            // UndoMethod replaces.
                            if (MessageBox.Show(" The Records are successfully saved...Do you want to Print the Document ?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                PrintMethod(null);
                            }
                            SetAction(ImsPosLibrary.Helpers.ButtonAction.FormLoad, null);
                            UndoMethod(null);
                            GetVoucharlist();
                        }
                        else
                        {
                            // A non-ok status shows the returned result and leaves the form as
                            // entered, so the user can correct it and save again.
                            MessageBox.Show(f.result.ToString());
                        }

                    }
                    catch (Exception ex)
                    {
                        // Failures while building or saving the voucher are caught here; the outer
                        // handler covers the validation loop.
                        MessageBox.Show(ex.Message);
                    }
                    }

                catch (Exception ex)
                    {
                    MessageBox.Show(ex.Message);
                }


        }
        #endregion base

        #endregion
        /// <summary>
        /// Clears the party type, account and total, then drops discontinued accounts from the
        /// party list and zeroes the summary fields.
        /// </summary>
        public void UndoForRemaining()
        {
            selectedVoucherType = null;
            selectedTrnAc = null;
            totalAmount = 0;
            FocusedElement = ElementType.AccountSelector;
            // This is the same collection as trnAcList, not a copy, so the removal changes the
            // bound list itself.
            ObservableCollection<TAcList> allAcList = trnAcList;
            allAcList?.RemoveDiscontinuedAccount();
            FocusedElement = ElementType.None;
            ClearDataFromView();
        }

        public void ClearDataFromView()
        {


            grossAmount = 0;
            amountDifference = 0;
            totalQuantity = 0;
            FlatDiscountValue = 0;
            FlatDiscountPercent = 0;
            taxableAmount = 0;
            vatAmount = 0;
            netAmount = 0;
            nonTaxableAmount = 0;
            SupplierName = "";
            SupplierAddress = "";
            SupplierVat = "";
        }
        public override void PrintMethod(object obj)
        {
		   // The PDF designer is used when a PDF print setup validates for the voucher's default
		   // prefix; otherwise the RDLC invoice report is printed.
		   if (ConnectionDbInfo.ConnectionString.ValidateInPdfPrintConfig(GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType)).status== "ok")
            {
            PrintFunction.PdfDesignerPrint(TrnMainBaseModelObj.VCHRNO,TrnMainBaseModelObj.DIVISION,TrnMainBaseModelObj.PhiscalID, GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), "", "");
            }
            else
            {
                PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, "", "", TrnMainBaseModelObj.VoucherType, true, "Invoice", "AccountBase");
            }
        }
        #region Function
        /// <summary>
        /// Runs when a grid row's debit or credit changes and recomputes every summary figure from
        /// the whole grid.
        /// </summary>
        protected override void SelectedRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DRAMNT" || e.PropertyName == "CRAMNT")
            {
                Totals[0].TotalCr = TrntranList.Sum(x => x.CRAMNT);
                Totals[0].TotalDr = TrntranList.Sum(x => x.DRAMNT);
                amountDifference = Math.Abs(Totals[0].TotalCr - Totals[0].TotalDr);
                // totalQuantity here is the number of grid rows, not a sum of quantities.
                totalQuantity = TrntranList.Count();
                grossAmount = TrntranList.Sum(x => x.CRAMNT);
                // Both branches give the same result when nonTaxableAmount is 0. For example,
                // gross 1000, discount 100 and non-taxable 200 give taxable 700; if VATRate were
                // 0.13, VAT would be 91 and net 991.
                taxableAmount = nonTaxableAmount == 0 ? grossAmount - FlatDiscountValue : grossAmount - FlatDiscountValue - nonTaxableAmount;
                vatAmount = taxableAmount * GlobalSetting.VATRate;
                netAmount = taxableAmount + nonTaxableAmount + vatAmount;
                // totalAmount follows whichever side was just edited, so it may switch between the
                // debit and credit sums from one edit to the next.
                if (e.PropertyName == "DRAMNT")
                {
                    totalAmount = TrntranList.Sum(x => x.DRAMNT);
                }
                else if (e.PropertyName == "CRAMNT")
                {
                    totalAmount = TrntranList.Sum(x => x.CRAMNT);
                }
            }
        }
        #endregion
    }
}
