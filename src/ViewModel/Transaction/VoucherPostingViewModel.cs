/*
 * Lists vouchers that are waiting for posting within a date range and posts them. The dates
 * DATE1/DATE2 and their text twins BSDATE1/BSDATE2 keep each other in step through GlobalClass
 * converters. Picking a voucher type reloads its series from RMD_SEQUENCES. LoadMethod fetches the
 * matching vouchers together with their lines from TMPRMD_TRNTRAN and totals them. PostMethod
 * hands the chosen vouchers to TrnmainSaveAndLoad.PostVoucher with the current user recorded as
 * poster, then clears the list through UndoMethod.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using ImsPosLibrary.Helpers;
using Dapper;
using System.Windows;
using System.Data;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using static ImsPosLibraryCore.Helper.GlobalClass;

namespace POS.ViewModel.Transaction
{
    class VoucherPostingViewModel : BaseViewModel
    {
        private DateTime _Date1;

        /// <summary>
        /// The setter writes the converted text into _BSDATE1 directly rather than through BSDATE1,
        /// so the BSDATE1 setter does not run and convert the value back; DATE2 works the same way.
        /// </summary>
        public DateTime DATE1
        {
            get { return _Date1; }
            set
            {
                // Skipping an equal value avoids a repeated notice and a needless conversion.
                if (_Date1 != value)
                {
                    _Date1 = value;
                    OnPropertyChanged("DATE1");
                    var newValue = GetBSDate(_Date1);
                    if (newValue != _BSDATE1)
                    {
                        _BSDATE1 = newValue;
                        OnPropertyChanged("BSDATE1");
                    }
                }
            }
        }

        private DateTime _Date2;

        public DateTime DATE2
        {
            get { return _Date2; }
            set
            {
                if (_Date2 != value)
                {
                    _Date2 = value;
                    OnPropertyChanged("DATE2");
                    var newValue = GetBSDate(_Date2);
                    if (newValue != _BSDATE2)
                    {
                        _BSDATE2 = newValue;
                        OnPropertyChanged("BSDATE2");
                    }
                }
            }
        }

        private string _BSDATE1;

        /// <summary>
        /// Null input is ignored. When GetAdDate cannot convert the text, both fields stay as they
        /// were and only a change notice is raised, so a bound control reads back the last valid
        /// text. Otherwise _Date1 is set directly, which bypasses the DATE1 setter and its
        /// conversion back.
        /// </summary>
        public string BSDATE1
        {
            get { return _BSDATE1; }
            set
            {
                if (value != null)
                {
                    var newValue = GetAdDate(value);
                    if (newValue == null)
                    {
                        OnPropertyChanged("BSDATE1");
                        return;
                    }
                    if (newValue != _Date1)
                    {
                        // The cast cannot fail here because a null result has already returned
                        // above.
                        _Date1 = (DateTime)newValue;
                        OnPropertyChanged("DATE1");
                    }
                    _BSDATE1 = value;
                    OnPropertyChanged("BSDATE1");
                }
            }
        }

        private string _BSDATE2;

        /// <summary>
        /// Same rules as BSDATE1, applied to _Date2.
        /// </summary>
        public string BSDATE2
        {
            get { return _BSDATE2; }
            set
            {
                if (value != null)
                {
                    var newValue = GetAdDate(value);
                    if (newValue == null)
                    {
                        OnPropertyChanged("BSDATE2");
                        return;
                    }
                    if (newValue != _Date2)
                    {
                        _Date2 = (DateTime)newValue;
                        OnPropertyChanged("DATE2");
                    }
                    _BSDATE2 = value;
                    OnPropertyChanged("BSDATE2");
                }
            }
        }

        private string _DIVISION;

        public string DIVISION
        {
            get { return _DIVISION; }
            set
            {
                _DIVISION = value;
                OnPropertyChanged("DIVISION");
            }
        }

        private string _ACID;

        public string ACID
        {
            get { return _ACID; }
            set
            {
                _ACID = value;
                OnPropertyChanged("ACID");
            }
        }

        /// <summary>
        /// Filled by LoadVoucherSeries for the currently selected voucher type.
        /// </summary>
        private List<VoucherSeries> _VSeriesList;

        public List<VoucherSeries> VSeriesList
        {
            get { return _VSeriesList; }
            set
            {
                _VSeriesList = value;
                OnPropertyChanged("VSeriesList");
            }
        }

        /// <summary>
        /// Built as a new list copied from PostedVoucherTypes, so changes made here leave that
        /// source list untouched.
        /// </summary>
        public List<VoucherTypeEnum> VoucherTypes { get; set; }

        private ObservableCollection<TrnMainBaseModel> _VoucherList;

        public ObservableCollection<TrnMainBaseModel> VoucherList
        {
            get { return _VoucherList; }
            set
            {
                _VoucherList = value;
                OnPropertyChanged("VoucherList");
            }
        }

        private VoucherTypeEnum _SelectedVoucherType;

        public VoucherTypeEnum SelectedVoucherType
        {
            get { return _SelectedVoucherType; }
            set
            {
                _SelectedVoucherType = value;
                OnPropertyChanged("SelectedVoucherType");
                // Every assignment, including one that repeats the same value, runs a database
                // query.
                LoadVoucherSeries();
            }
        }

        public VoucherPostingViewModel()
        {
            // Both fields start at the default DateTime, so assigning today passes the equality
            // checks and also fills BSDATE1 and BSDATE2.
            DATE1 = DATE2 = DateTime.Today;

            InitializeVoucherTypes();
        }

        private void InitializeVoucherTypes()
        {
            // The types whose vouchers are saved unposted and wait here (TrnmainSaveAndLoad).
            VoucherTypes = new List<VoucherTypeEnum>(TrnmainSaveAndLoad.PostedVoucherTypes);
        }

        /// <summary>
        /// Looks up series by the type's default prefix and replaces VSeriesList with a new list,
        /// which raises its change notice.
        /// </summary>
        private void LoadVoucherSeries()
        {

            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                VSeriesList = conn.Query<VoucherSeries>("SELECT VNAME as Prefix,VOUCHERTYPE AS VoucherMainPrefix,VOUCHERNAME,PHISCALID FROM RMD_SEQUENCES " +
                " WHERE  VOUCHERTYPE = @SelectedVoucherType", new { SelectedVoucherType = GetVoucherDefaultPrefix(SelectedVoucherType) }).ToList();
            }

        }

        /// <summary>
        /// Replaces VoucherList with header rows, then attaches each voucher's lines and totals in
        /// memory.
        /// </summary>
        public override void LoadMethod(object obj)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // DISTINCT is needed because the join yields one row per line; a voucher with
                    // three lines would otherwise appear three times. A null prefix or ACID
                    // becomes "%", which LIKE matches against any value. The division filter uses
                    // GlobalClass.DIVISION, not the DIVISION property.
                    VoucherList = conn.Query<TrnMainBaseModel>("SELECT DISTINCT M.VCHRNO, M.DIVISION, M.CHALANNO, TRNDATE, BSDATE, TRNTIME, TRNMODE, M.VOUCHERTYPE VoucherAbbName \r\n" +
                        "FROM RMD_TRNMAIN M JOIN TMPRMD_TRNTRAN TT ON M.VCHRNO = TT.VCHRNO\r\n" +
                        "WHERE M.DIVISION LIKE @DIVISION \r\n" +
                        "AND M.VOUCHERTYPE LIKE @VOUCHERTYPE\r\n" +
                        "AND TT.A_ACID LIKE @ACID\r\n" +
                        "AND M.TRNDATE BETWEEN @DATE1 AND" +
                        " @DATE2 ", 
                        param: new { DATE1, DATE2, DIVISION = GlobalClass.DIVISION, VOUCHERTYPE = GetVoucherDefaultPrefix(SelectedVoucherType) ?? "%", ACID = ACID ?? "%" }).ToObservableCollection();

                    // Reads grouped lines for all vouchers in TMPRMD_TRNTRAN, not only the listed
                    // ones. The account name is returned in the a_acid column, and SNO numbers the
                    // lines within each voucher by account name.
                    var trans = conn.Query<TrnTran>(@"SELECT * FROM (select VCHRNO,chalanno,division,ACNAME a_acid,sum(dramnt) DRAMNT, sum(Cramnt) CRAMNT,NARATION,TOACID,NARATION1,CHEQUENO,CHEQUEDATE,FCURRENCY,SUM(FCURAMOUNT) FCURAMOUNT,COSTCENTER,PHISCALID,
                                    ROW_NUMBER() OVER (PARTITION BY VCHRNO ORDER BY ACNAME) SNO from TMPRMD_TRNTRAN T
                                    JOIN RMD_ACLIST A ON A_ACID = ACID
									group by vchrno,chalanno,division,ACNAME,naration,toacid,naration1,CHEQUENO,CHEQUEDATE,FCURRENCY,COSTCENTER,PHISCALID,SNO) A
									order by sno;");

                    foreach (var voucher in VoucherList)
                    {
                        // Maps the stored type abbreviation back to the enum.
                        voucher.VoucherType = GlobalClass.GetVoucherType(voucher.VoucherAbbName);
                        voucher.TrntranList = trans.Where(x => x.VCHRNO == voucher.VCHRNO).ToObservableCollection();
                        // TOTAMNT is the sum of debits and NETAMNT the sum of credits; for lines
                        // of 1000 debit and 1000 credit, both are 1000.
                        voucher.TOTAMNT = voucher.TrntranList.Sum(x => x.DRAMNT);
                        voucher.NETAMNT = voucher.TrntranList.Sum(x => x.CRAMNT);
                    }
                }

                SetAction(ButtonAction.Undo, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Voucher Posting", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>The listed vouchers may be posted by a user with the right to post.</summary>
        public override bool CanExecutePost(object obj)
        {
            // When VoucherList is null, Count yields null and null > 0 is false, so posting stays
            // disabled until a load.
            return VoucherList?.Count > 0 && HasRight(r => r.POST);
        }

        /// <summary>
        /// With a null parameter every listed voucher is posted; otherwise only those whose POST
        /// equals 1 are posted. If PostVoucher throws partway through, the vouchers handled before
        /// it remain posted, the error is shown, and the list is not cleared.
        /// </summary>
        public override void PostMethod(object obj)
        {
            try
            {
                // One loader instance is reused for every voucher in the loop.
                var loader = new TrnmainSaveAndLoad();
                foreach (TrnMainBaseModel bill in VoucherList)
                {
                    if (obj == null || bill.POST == 1)
                    {
                        bill.POSTUSER = GlobalClass.CurUser.username;
                        loader.PostVoucher(bill);
                    }
                }

                MessageBox.Show("Vouchers successfully posted", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Information);

                // Clearing the list makes CanExecutePost false until the next load.
                UndoMethod(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Voucher Posting", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override bool UndoMethod(object obj)
        {
            // Clear keeps the same collection instance, so bound views learn of the removal
            // through the collection's change event rather than a property change.
            VoucherList?.Clear();

            return true;
        }
    }
}
