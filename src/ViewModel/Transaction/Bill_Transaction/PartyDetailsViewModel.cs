/*
 * Creates a customer record from a form and passes it back to the sales invoice or credit note
 * screen that opened the form. On save, SaveParty asks GetNewCustId for the next code in the
 * current division, and CheckCustomer rejects a code that is already in CUSTOMERPROFILE.
 * InsertNewCustomer then writes the row through Dapper. On success the customer is added to the
 * cash customer list of whichever caller is set, and the window given to the constructor is
 * closed. Each database helper opens its own connection and turns an exception into a message box
 * plus a failure value.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using POS.ViewModel.Transaction;
using POS.ViewModel.Transaction.Bill_Transaction;
using System;
using System.Linq;
using System.Data.SqlClient;
using Dapper;

namespace POS.ViewModel.Transaction.Bill_Transaction
{
    public class PartyDetailsViewModel : BaseViewModel
    {
        public SalesInvoiceViewModel SVM;
        public CreditNoteItemBaseViewModel CVM;
        public CreditNoteAccountBaseViewModel CAVM;

        /// <summary>
        /// The window that SaveParty closes after a successful insert; it is left open on every
        /// failure path.
        /// </summary>
        System.Windows.Window U;


        private TCustomerProfile _member;

        /// <summary>
        /// Each read builds a new command that calls SaveParty with the command parameter, which
        /// SaveParty ignores.
        /// </summary>
        public RelayCommand SavePartyCommand
        {
            get
            {
                return new ImsPosLibrary.Helpers.RelayCommand(new Action<object>(SaveParty));
            }
        }

        public TCustomerProfile member
        {
            get => _member;
            set
            {
                _member = value;
                base.OnPropertyChanged("member");
            }
        }

        /// <summary>
        /// SaveParty uses _SVM when it is non-null and otherwise falls back to _CVM, so at least
        /// one of them must be set.
        /// </summary>
        public PartyDetailsViewModel(System.Windows.Window U, SalesInvoiceViewModel _SVM, CreditNoteItemBaseViewModel _CVM)
        {
            this.U = U;
            this.SVM = _SVM;

            this.CVM = _CVM;
            // Starts with an empty profile for the form to fill; CUSTID is overwritten by the
            // generated code on save.
            member = new TCustomerProfile();
        }


        private void SaveParty(object obj)
        {
            try
            {
                // When the status is not "ok", CUSTID keeps whatever value the member already
                // held, and that value is what gets checked and inserted.
                FunctionResponse response = this.GetNewCustId(GlobalClass.DIVISION);
                if (response.status == "ok")
                {
                    member.CUSTID = response.RefNo;
                }

                if (CheckCustomer(member.CUSTID))
                {
                    System.Windows.MessageBox.Show("Customer Id  already exists. Please enter another code.", "Customer [Save]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return;
                }

                if (InsertNewCustomer(member))
                {
                    System.Windows.MessageBox.Show(" Sucessfully saved New Member!!.");

                    // With no sales view model, CVM is used; the constructor takes no CAVM, so
                    // CAVM stays unset here. The list is a plain list, so the combo's view of it is
                    // refreshed to show the new customer.
                    if (SVM != null)
                    {
                        SVM.CashCustomerList.Add(new TAcList() { ACNAME = member.CUSTNAME, ACID = member.CUSTID, ADDRESS = member.ADDRESS, VATNO = member.PANNO });
                        System.Windows.Data.CollectionViewSource.GetDefaultView(SVM.CashCustomerList).Refresh();
                        // The new entry is found again by its generated ACID so that the invoice
                        // selects the customer just created.
                        SVM.SelectedCashParty = SVM.CashCustomerList.FirstOrDefault(x => x.ACID == member.CUSTID);
                    }
                    else
                    {
                        CVM.CashCustomerList.Add(new TAcList() { ACNAME = member.CUSTNAME, ACID = member.CUSTID, ADDRESS = member.ADDRESS, VATNO = member.PANNO });
                        System.Windows.Data.CollectionViewSource.GetDefaultView(CVM.CashCustomerList).Refresh();
                        // On the credit note, the new code goes straight into the transaction's
                        // party account field instead of a selected list item.
                        CVM.TrnMainBaseModelObj.PARAC = member.CUSTID;
                    }

                    U.Close();
                }
                else
                {
                    System.Windows.MessageBox.Show("Member could not be saved. Please check entered data and Try again", "Member [Save]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, "Member [Save]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        public bool InsertNewCustomer(TCustomerProfile member)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    conn.Open();
                    string str = "INSERT INTO CUSTOMERPROFILE(CUSTID,CUSTNAME,ADDRESS,PANNO,PHONE,MOBILENO,CUSTACCOUNT,MEMBERNO )" +
                                 "VALUES(@CUSTID,@CUSTNAME,@ADDRESS,@PANNO,@PHONE,@MOBILENO,@CUSTACCOUNT,@MEMBERNO )";
                    conn.Execute(str, member);

                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, "Insert New Member");
                return false;
            }
        }

        public bool CheckCustomer(string custID)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {

                    // Any matching row yields a non-null scalar, so a duplicate code returns true;
                    // an exception shows its message and returns false, and SaveParty then goes on
                    // to insert.
                    object PhoneCount = conn.ExecuteScalar("SELECT CUSTID FROM CUSTOMERPROFILE WHERE CUSTID = @custId", new { custId = custID });

                    return PhoneCount != null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.GetBaseException().Message, "New Member Validation");
                return false;
            }
        }

        /// <summary>
        /// Builds the next code as the division followed by a six-digit number. For example, if the
        /// highest matching CUSTID is "D01000041", its last six characters give 41, the new number
        /// is 42, and the result is "D01000042". If no row matches, ExecuteScalar&lt;int&gt; yields
        /// 0, so the first code is "D01000001".
        /// </summary>
        public FunctionResponse GetNewCustId(string Division)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionDbInfo.ConnectionString))
                {
                    // The filter only requires the first of the last six characters to be a digit;
                    // if CONVERT fails on the rest, the catch below returns the error status.
                    string newCustId = (conn.ExecuteScalar<int>("SELECT TOP 1 CONVERT(INT,RIGHT(CUSTID, 6)) FROM CustomerProfile WHERE LEFT(CUSTID, 3) = @Division AND RIGHT(CUSTID,6) LIKE '[0-9]%' ORDER BY CUSTID DESC",
                        new { Division }) + 1).ToString();

                    return new FunctionResponse()
                    {
                        status = "ok",
                        RefNo = Division + "" + newCustId.PadLeft(6, '0')
                    };
                }
            }
            catch (Exception ex)
            {
                // RefNo stays unset on this path, so the caller does not change CUSTID.
                return new FunctionResponse()
                {
                    status = "error",
                    result = ex.GetBaseException().Message
                };
            }
        }

    }
}
