/*
 * Calculates interest owed by a party account for an income voucher being entered, books it as a
 * journal voucher, and spreads a payment across interest and then principal. The constructor loads
 * the party from the transaction's A_ACID. DispalyInterestCalculated then runs the
 * OSP_CalculateInterest procedure and sums its rows into TotalAmt and the aggregate interest
 * object. BookInterest and PartyAmtForPayment both read InterestCalculationList, so they need
 * DispalyInterestCalculated to have run first. A successful booking closes the owning window.
 */
using ImsPosLibrary;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using static ImsPosLibraryCore.Helper.GlobalClass;
using Dapper;

namespace POS.ViewModel.Transaction.Account_Transaction
{
    public class InterestCalculationViewModel : BaseViewModel
    {
        Window w;
        public TrnTran trn;
        /// <summary>
        /// The payment still to be allocated. PartyAmtForPayment reduces it, so a second call
        /// allocates only what is left.
        /// </summary>
        public decimal PaymentAmt = 0;
        private TAcList _party;

        public TAcList party
        {
            get { return _party; }
            set { _party = value; OnPropertyChanged("party"); }
        }
        private List<Interest> _InterestCalculationList;

        public List<Interest> InterestCalculationList
        {
            get { return _InterestCalculationList; }
            set { _InterestCalculationList = value; OnPropertyChanged("InterestCalculationList"); }
        }
        /// <summary>
        /// A new RelayCommand is built on every read of this property.
        /// </summary>
        public RelayCommand BookInterestCommand
        {
            get
            {
                return new RelayCommand(BookInterest);
            }
        }
        public IncomeVoucherViewModel IVM;
        private decimal _TotalAmt;

        public decimal TotalAmt
        {
            get { return _TotalAmt; }
            set { _TotalAmt = value; OnPropertyChanged("TotalAmt"); }
        }
        private Interest _interest;

        public Interest interest
        {
            get { return _interest; }
            set { _interest = value; OnPropertyChanged("interest"); }
        }
        /// <summary>
        /// The party lookup runs immediately, so trn must already carry the account id. party is
        /// null when no RMD_ACLIST row matches.
        /// </summary>
        public InterestCalculationViewModel(TrnTran trn, decimal amt, IncomeVoucherViewModel _IVM, Window w)
        {
            this.trn = trn;
            PaymentAmt = amt;
            this.w = w;
            IVM = _IVM;
            interest = new Interest();
            party = GetPartyAc();
        }

        /// <summary>
        /// Passes the procedure the party's credit period as the interval and the global interest
        /// rate divided by 100. It also passes the account and the income voucher's date and
        /// number, and maps each result row to an Interest.
        /// </summary>
        public List<Interest> GetInterrestDetails()
        {
            using (var xcon = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                return xcon.Query<Interest>("OSP_CalculateInterest", new
                {
                    intervalDay = party.CRPERIOD,
                    Interest = GlobalSetting.InterestRate/100,
                    Salesacc = trn.A_ACID,
                    date = IVM.TrnMainBaseModelObj.TRNDATE,
                    vchrno= IVM.TrnMainBaseModelObj.VCHRNO,
                }, commandType: System.Data.CommandType.StoredProcedure).ToList();
            }
        }
        public TAcList GetPartyAc()
        {
            using (var con = new SqlConnection(ConnectionDbInfo.ConnectionString))
            {
                return con.QueryFirstOrDefault<TAcList>("SELECT * FROM RMD_ACLIST WHERE ACID = @TRNAC", new { TRNAC = trn.A_ACID });
            }
        }

        /// <summary>
        /// Stores the procedure rows and sums each amount column into the shared interest object.
        /// TotalAmt is interest-to-pay plus principal-to-pay. It returns true only when the summed
        /// INTEREST is positive; an empty result gives zero sums and false.
        /// </summary>
        public bool DispalyInterestCalculated()
        {
            InterestCalculationList = GetInterrestDetails();
            TotalAmt = InterestCalculationList.Sum(x => x.INTEREST_TO_PAY) + InterestCalculationList.Sum(x => x.PRINCIPAL_TO_PAY);

            interest.INTEREST_TO_PAY = InterestCalculationList.Sum(x => x.INTEREST_TO_PAY);
            interest.PRINCIPAL_TO_PAY = InterestCalculationList.Sum(x => x.PRINCIPAL_TO_PAY);
            interest.INTEREST_PAID = InterestCalculationList.Sum(x => x.INTEREST_PAID);
            interest.PRINCIPAL_PAID = InterestCalculationList.Sum(x => x.PRINCIPAL_PAID);
            interest.DUE_AMNT = InterestCalculationList.Sum(x => x.DUE_AMNT);
            interest.INTEREST = InterestCalculationList.Sum(x => x.INTEREST);
            interest.DUE_INTEREST = InterestCalculationList.Sum(x => x.DUE_INTEREST);
            if(interest.INTEREST > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a credit journal voucher whose header total and net amount equal the summed
        /// INTEREST. It has two lines for that amount: a credit on the interest account and a debit
        /// on the party. It saves only transactions, not products, and any failure is rethrown as a
        /// plain Exception carrying only the original message.
        /// </summary>
        private void BookInterest(Object obj)
        {
            try
            {
                TrnMainBaseModel trnmain = new TrnMainBaseModel(ImsPosLibraryCore.Helper.VoucherTypeEnum.JournalVoucherCredit, "JV");
                trnmain.TRNDATE = GlobalClass.ServerDate;
                trnmain.TRNTIME = GlobalClass.ServerTime;
                trnmain.TRNAC = GlobalSetting.InterestAc;
                trnmain.PARAC = party.ACID;
                trnmain.BSDATE = ImsPosLibraryCore.Helper.GlobalClass.GetBSDate(DateTime.Today);
                trnmain.TRNMODE = "Party Receipt";
                trnmain.TERMINAL = ImsPosLibraryCore.Helper.GlobalClass.Terminal;
                trnmain.EDATE = ImsPosLibraryCore.Helper.GlobalClass.ServerDate;
                trnmain.TRNUSER = ImsPosLibraryCore.Helper.GlobalClass.CurUser.UNAME;
                trnmain.Mode = "NEW";
                trnmain.TrntranList = new System.Collections.ObjectModel.ObservableCollection<TrnTran>();

                TrnTran trndr = new TrnTran();
                trndr.A_ACID = ImsPosLibraryCore.Helper.GlobalSetting.InterestAc;
                trndr.B_ACID = party.ACID;
                trndr.CRAMNT = InterestCalculationList.Sum(x => x.INTEREST);
                // Splitting the default date-time text on the first space keeps only its date
                // part, in whatever format the current culture produces.
                trndr.NARATION = "Being Interest booked for " + party.ACNAME + " upto " + DateTime.Today.ToString().Split(' ')[0];
                trnmain.TOTAMNT = trnmain.NETAMNT = InterestCalculationList.Sum(x => x.INTEREST);
                trndr.AccountItem =new TAcList() { 
                     ACID = ImsPosLibraryCore.Helper.GlobalSetting.InterestAc 
                                 };
                trnmain.TrntranList.Add(trndr);

                TrnTran trncr = new TrnTran();
                trncr.A_ACID = party.ACID;
                trncr.B_ACID = ImsPosLibraryCore.Helper.GlobalSetting.InterestAc;
                trncr.ACNAME = party.ACNAME;
                trncr.DRAMNT = InterestCalculationList.Sum(x => x.INTEREST);
                trncr.NARATION = "Being Interest booked for " + party.ACNAME + " upto " + DateTime.Today.ToString().Split(' ')[0];
                trncr.AccountItem = new TAcList() { 
                    ACID = party.ACID,
                    ACNAME = party.ACNAME,
                    ACCODE = party.ACCODE
                };
                trnmain.TrntranList.Add(trncr);

                trnmain.PrepareTranList("");
                // The calculated rows are attached to the header so they travel into the save.
                trnmain.InterestCalculationList = InterestCalculationList;
                 var saveResult =  new TrnmainSaveAndLoad(trnmain) { DoSaveProd = false, DoSaveTran = true}.SaveData("");
                if (saveResult.status == "ok")
                {
                    MessageBox.Show("Interest Book Successfully.");
                }
                else
                {
                    MessageBox.Show("Interest could not be booked.");
                    return;
                }
               
                // The window closes only when the save status was "ok".
                w.Close();
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Allocates PaymentAmt in two passes over the rows in list order: first interest, then
        /// principal. Example: with 150 and rows A (DUE_INTEREST 20, INTEREST 30, DUE_AMNT 100) and
        /// B (0, 40, 200), pass one pays 50 to A and 40 to B, leaving 60. Pass two pays 60 of A's
        /// principal, leaving A's DUE_AMNT at 40 and B's principal unpaid. A zero or negative
        /// PaymentAmt changes nothing.
        /// </summary>
        public void PartyAmtForPayment()
        {
            if (PaymentAmt > 0)
            {
                foreach (Interest inte in InterestCalculationList)
                {
                    if (PaymentAmt > 0)
                    {
                        // Earlier due interest and this period's interest are paid together.
                        // Whatever is not covered stays in DUE_INTEREST, and INTEREST is cleared
                        // on every row this pass reaches.
                        var totalint = inte.DUE_INTEREST + inte.INTEREST;
                        inte.INTEREST_TO_PAY = (totalint > PaymentAmt) ? PaymentAmt : totalint;
                        inte.DUE_INTEREST = (totalint > PaymentAmt) ? totalint - PaymentAmt : 0;
                        inte.INTEREST = 0;
                        PaymentAmt -= inte.INTEREST_TO_PAY;
                    }
                }

                // Principal is touched only when all interest was covered and money remains.
                if (PaymentAmt > 0)
                {
                    foreach (Interest inte in InterestCalculationList)
                    {
                        if (PaymentAmt > 0)
                        {
                            inte.PRINCIPAL_TO_PAY = (inte.DUE_AMNT > PaymentAmt) ? PaymentAmt : inte.DUE_AMNT;
                            inte.DUE_AMNT = (inte.DUE_AMNT > PaymentAmt) ? inte.DUE_AMNT - PaymentAmt : 0;
                            PaymentAmt -= inte.PRINCIPAL_TO_PAY;
                        }
                    }
                }
            }
        }
    }
}
