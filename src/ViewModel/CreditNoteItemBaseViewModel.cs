/*
 * View model for entering an item-based credit note (returned goods) against an earlier bill. It
 * builds on the local purchase invoice view model. The constructor resets the voucher through
 * UndoMethod and loads the cash customer list. The reference bill's items can be pulled in two
 * ways: RefNoCommand lets the user pick rows in a dialog, and ImportDataLoad takes the quantities
 * already held in RefList. SaveMethod then checks the reference number, the remarks and the party,
 * fills the bill-to fields and saves through forSaveMethod. PrintMethod prints with the PDF
 * designer layout when one is configured and with the RDLC report otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Dapper;
using ImsPosLibrary.Helpers;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.UserInterfaces.Transaction;

namespace POS.ViewModel
{
    public class CreditNoteItemBaseViewModel:LocalPurchaseInvoiceViewModel
    {
        /// <summary>
        /// Holds party accounts (ACID starting with PA, TYPE A, PTYPE C or COMMON 1) together with
        /// customer profiles that have no linked account. It is filled once by the constructor and
        /// is used to resolve PARAC in ImportDataLoad and LoadMethod.
        /// </summary>
        public IList<TAcList> CashCustomerList { get; set; }
        public RelayCommand AddCustomerCommand
        {
            // A new command object is created on every read of the property.
            get { return new RelayCommand(ExecuteAddCustomerCommand); }
        }
        /// <summary>
        /// ImportDataLoad sets this to the reference bill's PARAC. SaveMethod then uses it to tell
        /// a deactivated party apart from an unselected one.
        /// </summary>
        public string PartyAc { get; set; }
        /// <summary>Loads the items of the bill typed as reference (Refno) to pick the returned quantities.</summary>
        public RelayCommand RefNoCommand
        {
            get { return new RelayCommand(ExecuteRefNoCommand); }
        }
        public CreditNoteItemBaseViewModel(VoucherTypeEnum vouchertype) : base(vouchertype)
        {
            // Enables foreign currency fields only when the multi-currency setting is exactly 1.
            if (GlobalSetting.ENABLEMULTICURRENCY == 1) { EnableForex = true; }
            purchaseTypeAccountVisibility = false;
            // Must run before anything below that reads TrnMainBaseModelObj, because UndoMethod is
            // what creates it and the account list.
            UndoMethod(null);
            // Shows the excise fields when EnableECS is 1 or 3; any other value hides them.
            ExciseVisible = new byte[] { 1, 3 }.Any(x => x == GlobalSetting.EnableECS);
            Branch = GlobalClass.CurDivision.INITIAL;
            PhiscalYear = GlobalClass.CurFiscalYear.PhiscalID;
            GetCashCustomer();
        }
        /// <summary>
        /// In batch mode 1, each added line gets a brand-new batch before the base class adds it.
        /// </summary>
        protected override void ExecuteAdd(object obj)
        {
            if (GlobalSetting.EnableBatch==1 && GlobalSetting.BatchMode==1)
            {
                TrnProdObj.BatchDetails = new TBatch
                {
                    MCODE = TrnProdObj.MCODE,
                    BATCHCODE = TrnMainBaseModelObj.VCHRNO.Replace("-", "").Replace("/", ""),
                    MRP = GetMrp(TrnProdObj.MCODE, TrnProdObj.ALTRATE / TrnProdObj.unitQty.ConversionFactor),
                    SELLRATEBEFORETAX = TrnProdObj.ALTRATE / TrnProdObj.unitQty.ConversionFactor,
                    PRATE = TrnProdObj.Product.PRATE_A,
                    LandingCost = TrnProdObj.Product.CRATE == 0 ? TrnProdObj.Product.PRATE_A : TrnProdObj.Product.CRATE,
                    MFGDATE = null,
                    EXPDATE = TrnProdObj.EXPDATE,
                    IsExisting = false
                };
                // Points the line's BATCH at the new batch code so the two stay in step.
                TrnProdObj.BATCH = TrnProdObj.BatchDetails.BATCHCODE;
            }
            base.ExecuteAdd(obj);

        }
        /// <summary>
        /// Copies Refno into REFBILL and stops if it is null. It then asks the item-list view model
        /// whether the bill has items and, if so, shows the selection dialog. When the dialog
        /// returns OK, the product list is rebuilt from the checked rows.
        /// </summary>
        void ExecuteRefNoCommand(object obj)
        {
            try
            {
                
                TrnMainBaseModelObj.REFBILL = Refno;
                if(TrnMainBaseModelObj.REFBILL==null){return;}
                var vm = new POS.Controls.PartyWiseItemList.VoucharWiseItemListViewModel(VoucherTypeEnum.CreditNoteItemBase);
                if (vm.checkVoucherWiseItemList(TrnMainBaseModelObj.REFBILL))
                {
                    POS.Controls.PartyWiseItemList.PartyWiseItemList wlist = new Controls.PartyWiseItemList.PartyWiseItemList
                    {
                        DataContext = vm
                    };
                    wlist.ShowDialog();
                    if (wlist.DialogResult == true)
                    {
                        // Locks manual entry so the list stays limited to rows taken from the
                        // reference bill.
                        EntryPanelEnabled = false;
                        TrnMainBaseModelObj.ProdList = new ObservableCollection<TrnProd>();
                        // The party is taken from the account the dialog reports for the bill; it
                        // is null if that account is not in CustomerList.
                        SelectedAccount = CustomerList.Where(x => x.ACID == vm.TRNAC).FirstOrDefault();
                        foreach (TrnProd itm in vm.OrderedReferenceList)
                        {
                            // Only rows that are ticked and have a positive return quantity are
                            // kept.
                            if (itm.QUANTITY2 > 0 && itm.RowChecked == true)
                            {
                                itm.unitQty = new UnitAndQty
                                {
                                    BaseQty = itm.QUANTITY2 * itm.CONFACTOR,
                                    BaseUnit = itm.UNIT,
                                    BaseRate = itm.RATE,
                                    ConversionFactor = itm.CONFACTOR,
                                    Qty = itm.QUANTITY2,
                                    Unit = itm.ALTUNIT,
                                    Rate = itm.ALTRATE
                                };
                                // Must run before the assignment below, which overwrites Quantity
                                // with the returned base quantity.
                                itm.QuantityDifference = itm.Quantity - itm.QUANTITY2;
                                itm.ALTQTY_INSTR = itm.QUANTITY2.ToString();
                                itm.Quantity = itm.REALQTY_IN = (itm.QUANTITY2 * itm.CONFACTOR);
                                itm.ALTRATE = itm.ALTRATE;
                                itm.REALRATE = itm.RATE;
                                // GENERIC holds the net line amount (AMOUNT minus DISCOUNT) as
                                // text.
                                itm.GENERIC = (itm.AMOUNT - itm.DISCOUNT).ToString();
                                TrnMainBaseModelObj.ProdList.Add(itm);
                            }
                        }
                    }
                    // Runs whenever the bill has items, even if the dialog was cancelled, so
                    // totals are always redone from the current ProdList.
                    TrnMainBaseModelObj.TOTAMNT = TrnMainBaseModelObj.ProdList.Sum(x => x.AMOUNT);
                    TrnMainBaseModelObj.ReCalculateBill();
                    // Recalculating the bill can change the amounts, so GENERIC is written again,
                    // this time with two decimals.
                    TrnMainBaseModelObj.ProdList.ToList().ForEach(x => x.GENERIC = (x.AMOUNT - x.DISCOUNT).ToString("#0.00"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Sales Return", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Starts a fresh credit note and always returns false.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.CreditNoteItemBase);
            // The handler is attached again because a new model object replaces the old one.
            TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
            nullvalueForUndo();
            AccountList = GetAccountList();
            // Defaults to the sales-return account from the settings; the selection stays null
            // when that account is not in the list.
            if (PurchaseAccountList.Count > 0)
            {
                SelectedPurchaseAccount = PurchaseAccountList.Where(x => x.ACID == GlobalSetting.SalesReturnAc).FirstOrDefault();
            }
            else
            {
                SelectedPurchaseAccount = null;
            }
            // Unlocks the reference number that ImportDataLoad locked.
            RefNoReadOnly = false;
            return false;
        }
        /// <summary>
        /// Checks, in order, the reference number, the remarks and the party; any failure shows a
        /// message and stops the save. It then stamps the voucher fields and calls forSaveMethod,
        /// which returns true on success.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(Refno))
                {
                    MessageBox.Show("Credit Note requires the Reference Bill No. Please enter Reference Bill No and try again.",GlobalClass.AppName,MessageBoxButton.OK,MessageBoxImage.Exclamation);
                    return;
                }
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.REMARKS))
                {
                    MessageBox.Show("Credit Note requires a Remarks. Please enter remarks and try again.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.PARAC))
                {
                    // With no party selected, the message differs depending on whether the
                    // imported party account exists but is inactive.
                    if (ValidateDeactivatedParAc(PartyAc))
                    {
                        MessageBox.Show("Selected party account is already deactivated.",GlobalClass.AppName,MessageBoxButton.OK,MessageBoxImage.Error);
                        return;
                    }
                    MessageBox.Show("Party Account is not selected.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    // Bill-to fields become null when the party is not in AllAccountList; the
                    // telephone field is filled from VATNO.
                    var PartyAcData = AllAccountList.FirstOrDefault(x => x.ACID == TrnMainBaseModelObj.PARAC);
                    TrnMainBaseModelObj.BILLTO = PartyAcData?.ACNAME;
                    TrnMainBaseModelObj.BILLTOADD = PartyAcData?.ADDRESS;
                    TrnMainBaseModelObj.BILLTOTEL = PartyAcData?.VATNO;
                }
                this.TrnMainBaseModelObj.IsVATBill = true;
                foreach (TrnProd trnitem in TrnMainBaseModelObj.ProdList)
                {
                    trnitem.VoucherType = VoucherTypeEnum.CreditNoteItemBase;
                }
                SelectedPurchaseAccount = null;
                TrnMainBaseModelObj.IsOffline = 1;
                // Changes a global setting, so the change also affects other screens that read it.
                GlobalSetting.GblEnableMixedTenderMode = 0;
                TrnMainBaseModelObj.REFBILL = Refno;
                if (GlobalSetting.EnableBatch != 0 && GlobalSetting.BatchMode != 0)
                {
                    // In batch mode, product details are expanded from the reference bill's own
                    // lines, read for the current fiscal year.
                    TrnMainBaseModelObj.ExpandProdDetail_SalesReturn(daTran.GetVoucherWiseTrnProd(TrnMainBaseModelObj.REFBILL, TrnMainBaseModelObj.PhiscalID, true).result);
                }

                if (forSaveMethod(false))
                {
                    // With backend online billing the voucher prints without asking; otherwise the
                    // user chooses.
                    if (GlobalSetting.BackendOnlineBilling == 1)
                    {
                        MessageBox.Show("Records are Saved Successfully.", "Sales Bill", MessageBoxButton.OK, MessageBoxImage.Information);
                        PrintCommand.Execute("Original");

                    }
                    else if (MessageBox.Show("The Records are successfully saved. Do you want to Print the voucher?", "Save Data", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        PrintCommand.Execute("Original");
                    }

                    SetAction(ButtonAction.None);
                    voucharList = null;
                    FocusedElement = (short)FocusableElement.ProductModel;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Sales Return", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions above. When a
                // summary list exists and is not empty, it replaces ProdList.
                if (TrnMainBaseModelObj.SummaryProdList != null && TrnMainBaseModelObj.SummaryProdList.Count != 0)
                {
                    TrnMainBaseModelObj.ProdList = TrnMainBaseModelObj.SummaryProdList;
                }
            }
        }

        public override void PrintMethod(object obj)
        {
            // The string "Original" (in any letter case) prints as "original"; any other argument
            // gets the reprint caption for this voucher.
            string type = obj != null && obj.ToString().Equals("Original", StringComparison.CurrentCultureIgnoreCase) ? "original" : GlobalClass.GetReprintCaption(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.PhiscalID, TrnMainBaseModelObj.DIVISION);
            var val = ConnectionDbInfo.ConnectionString.ValidateInPdfPrintConfig(GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType));
            // The PDF designer layout is used only when the configuration check for this voucher
            // prefix answers "ok"; anything else falls back to the RDLC report.
            if (val.status == "ok")
            {
                PrintFunction.PdfDesignerPrint(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType),
                        "Credit Note", type);
            }
            else
            {
                PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID, string.Empty, type, TrnMainBaseModelObj.VoucherType,
                        false, "Credit Note", "");
            }
            // A print log entry is written after either print path.
            ActivityLog.SavePrintLog(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.TRNUSER, TrnMainBaseModelObj.PhiscalID);
        }
        public override void LoadMethod(object obj)
        {
            base.LoadMethod(obj);
            // Checks the loaded PARAC against the cash customer list, then raises PARAC changed so
            // the bound controls refresh.
            CashCustomerList.CheckDiscontinuedAccount(TrnMainBaseModelObj?.PARAC);
            TrnMainBaseModelObj?.OnPropertyChanged("PARAC");
        }
        public override void ImportDataLoad(object obj)
        {
            try
            {
                // An empty-string Refno passes this check; only null is rejected.
                if (TrnMainBaseModelObj.VoucherNumber == 0 || Refno == null)
                {
                    MessageBox.Show("Please Enter the Voucher No. or Referece No.", "ALERT");
                    return;
                }
                using (SqlConnection sqlcon = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Reads the reference voucher's accounts and mode, matched on VCHRNO.
                    TrnMainBaseModel Tmain = sqlcon.QueryFirstOrDefault<TrnMainBaseModel>(@"SELECT M.VCHRNO, M.TRNAC, M.PARAC, M.TRNMODE FROM TRNMAIN M LEFT JOIN RMD_ACLIST A ON M.PARAC = A.ACID WHERE VCHRNO = @Refno", new { Refno = Refno });
                    if (Tmain == null)
                    {
                        MessageBox.Show("Entered reference number does not exists.", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    TrnMainBaseModelObj.REFBILL = Tmain.VCHRNO;
                    SelectedAccountTranMode = Tmain.TRNMODE;
                    // For credit bills the party comes from CustomerList. Otherwise the cash
                    // account is chosen from AccountList, and PARAC is kept only if the party is
                    // in CashCustomerList.
                    if (TrnMode == "Credit")
                    {
                        SelectedAccount = CustomerList.FirstOrDefault(x => x.ACID == Tmain.PARAC);
                    }
                    else
                    {
                        SelectedAccount = AccountList.FirstOrDefault(x => x.ACID == Tmain.TRNAC);
                        TrnMainBaseModelObj.PARAC = CashCustomerList.FirstOrDefault(x => x.ACID == Tmain.PARAC)?.ACID;
                    }
                       PartyAc = Tmain.PARAC;
                    var TDetails = GetRefProdList(Refno);
                    if (TDetails != null)
                    {
                        if (RefList != null)
                        { 
                            foreach (var item in RefList)
                            {
                                // Lines with a return quantity of 0 or less are skipped.
                                if (item.Qty > 0)
                                {
                                    // First throws when no reference line matches both MCODE and
                                    // SNO; the catch below turns that into a message.
                                    var r = TDetails.First(x => x.MCODE == item.MCODE && x.SNO == item.SNO);
                                    r.INVOICENO = Tmain.VCHRNO;
                                    // The flat discount is scaled to the returned base quantity:
                                    // 50 over a Quantity of 10, returning 2 with CONFACTOR 1,
                                    // gives 10.
                                    r.FLATDISCOUNT = (r.FLATDISCOUNT / r.Quantity) * item.Qty * r.CONFACTOR;
                                    r.ALTQTY_IN = item.Qty;
                                    r.Quantity = r.REALQTY_IN = item.Qty * r.CONFACTOR;
                                    TrnMainBaseModelObj.ProdList.Add(r);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("Reference list is empty! Please vertify the quantity first.");
                        }
                    }
                    // CHALANNO also records the reference number.
                    TrnMainBaseModelObj.CHALANNO = Refno;
                    TrnMainBaseModelObj.CalculateTotals();
                    TrnMainBaseModelObj.ReCalculateBill();
                    TrnMainBaseModelObj.OnPropertyChanged("FlatDiscountValue");
                    // Clears the entry row and the RefList quantities, then locks the reference
                    // number so it cannot be changed after import.
                    TrnProdObj = new TrnProd();
                    productObj = new Product();
                    RefList = null;
                    BARCODE = null;
                    isFocusable();
                    RefNoReadOnly = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        void ExecuteAddCustomerCommand(object obj)
        {
            try
            {
                var wPartyDetails = new wPartyDetails();
                // Opens the party details dialog and passes this view model to it.
                wPartyDetails.DataContext = new Transaction.Bill_Transaction.PartyDetailsViewModel(wPartyDetails,null,this);
                wPartyDetails.ShowDialog();
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message);
            }
        }
        void GetCashCustomer()
        {
            using (SqlConnection sqlcon = new SqlConnection(GlobalClass.DataConnectionString))
            {
                sqlcon.Open();
                // UNION takes its column names from the first SELECT, so CUSTID, CUSTNAME and
                // PANNO fill ACID, ACNAME and VATNO; UNION also drops duplicate rows. The appended
                // active and division conditions receive GlobalClass.DIVISION as @DIVISION.
                CashCustomerList = sqlcon.Query<TAcList>(@"SELECT ACID, ACNAME, ADDRESS, VATNO 
                                                                      FROM RMD_ACLIST 
                                                                     WHERE LEFT(ACID,2) = 'PA' 
                                                                       AND TYPE='A' 
                                                                       AND ( PTYPE = 'C' OR COMMON = 1) " + StaticCollection.accountActiveCondition + " " + StaticCollection.divisionWiseAccountCondition +
                                                                   " UNION "
                                                                 + @"SELECT CUSTID, CUSTNAME, ADDRESS, PANNO from CustomerProfile 
                                                                      WHERE CUSTACCOUNT IS NULL "
                                                                 , new { DIVISION = GlobalClass.DIVISION }).ToList();
            }
        }


        bool ValidateDeactivatedParAc(string ACID)
        {
            using (SqlConnection sqlcon=new SqlConnection(GlobalClass.DataConnectionString))
            {
                // Reading the value as int? means a missing account or a NULL ISACTIVE gives null
                // instead of a conversion error.
                int? val = sqlcon.ExecuteScalar<int?>("select ISACTIVE from rmd_aclist where ACID = @ACID",
                                          new {ACID });
                // Returns true only when the account exists and ISACTIVE equals 0.
                return val == 0;
            }
        }
    }
}
