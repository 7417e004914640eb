/*
 * Runs the entry screen for sub-ledger opening balances, where lines with an amount on the debit
 * or credit side are collected under one voucher. Add moves the typed Amount into DRAMNT or
 * CRAMNT, depending on the checked side, and stamps the line with the voucher fields of
 * TrnMainBaseModelObj. Double-clicking a listed line pulls it back into the entry form and takes
 * it out of the list. The debit and credit totals are recomputed by
 * SubLedgerTranList_CollectionChanged, which UndoMethod and LoadVoucher attach to each list they
 * create. Saving stores the voucher header through TrnmainSaveAndLoad first and inserts the lines
 * into RMD_SUBLEDGERTRAN only after that succeeds. Loading reverses this with the base voucher
 * load plus a query joined to RMD_SUBLEDGER.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Dapper;
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace POS.ViewModel
{
    class SubLedgerOpeningBLViewModel : Library.ucEntryPartViewModel
    {
        /// <summary>
        /// Values assigned to FocusedElement to choose which input gets focus: VoucharNo is 1,
        /// account 2 and debitOption 3.
        /// </summary>
        public enum FocusElements : int
        {
            VoucharNo = 1,
            account,
            debitOption
        }

        // For SubLedgerOpeningBL....

        #region For SubLedgerOpeningBL....


        #region Full property

        private decimal _TotalDebitAmount;

        public decimal TotalDebitAmount
        {
            get => _TotalDebitAmount;
            set
            {
                _TotalDebitAmount = value;
                OnPropertyChanged(nameof(TotalDebitAmount));
            }
        }

        private decimal _TotalCreditAmount;

        public decimal TotalCreditAmount
        {
            get => _TotalCreditAmount;
            set
            {
                _TotalCreditAmount = value;
                OnPropertyChanged(nameof(TotalCreditAmount));
            }
        }

        private bool _DebitCheck;
        /// <summary>
        /// Setting it true clears CreditCheck. Setting it false leaves CreditCheck alone, so both
        /// can be false, and ExecuteAddCommand then ignores the line. The two setters do not loop,
        /// because the inner assignment is false and triggers nothing further.
        /// </summary>
        public bool DebitCheck
        {
            get
            {
                return _DebitCheck;
            }
            set
            {
                _DebitCheck = value;
                OnPropertyChanged(nameof(DebitCheck));
                if(_DebitCheck)
                {
                    CreditCheck = false;
                }
            }
        }

        private bool _CreditCheck;
        /// <summary>
        /// Mirror of DebitCheck: setting it true clears DebitCheck, and setting it false changes
        /// nothing else.
        /// </summary>
        public bool CreditCheck
        {
            get
            {
                return _CreditCheck;
            }
            set
            {
                _CreditCheck = value;
                OnPropertyChanged(nameof(CreditCheck));
                if(_CreditCheck)
                {
                    DebitCheck = false;
                }
            }
        }


        private TSubLedgerTran _SelectedSubLedgerRow;

        public TSubLedgerTran SelectedSubLedgerRow
        {
            get => _SelectedSubLedgerRow;
            set
            {
                _SelectedSubLedgerRow = value;
                OnPropertyChanged(nameof(SelectedSubLedgerRow));
            }

        }

        private TSubLedgerTran _SubLedgerTranObj;

        public TSubLedgerTran SubLedgerTranObj
        {
            get => _SubLedgerTranObj;
            set
            {
                _SubLedgerTranObj = value;
                OnPropertyChanged(nameof(SubLedgerTranObj));
            }
        }



        private TrnmainSaveAndLoad _TrnmainSaveAndLoadObj;

        public TrnmainSaveAndLoad TrnmainSaveAndLoadObj
        {
            get
            {
                return _TrnmainSaveAndLoadObj;
            }
            set
            {
                _TrnmainSaveAndLoadObj = value;
                OnPropertyChanged(nameof(TrnmainSaveAndLoadObj));
            }
        }


        private ObservableCollection<TSubLedger> _SubLedgerComboBoxList;

        public ObservableCollection<TSubLedger> SubLedgerComboBoxList
        {
            get
            {
                // Built once, on first read, as a copy of StaticCollection.SubledgerList. Later
                // changes to that static list are not seen unless the property is set again.
                if (_SubLedgerComboBoxList == null)
                {
                    _SubLedgerComboBoxList = new ObservableCollection<TSubLedger>(StaticCollection.SubledgerList);
                }
                return _SubLedgerComboBoxList;
            }
            set
            {
                _SubLedgerComboBoxList = value;
                OnPropertyChanged(nameof(SubLedgerComboBoxList));
            }
        }

        private ObservableCollection<TSubLedgerTran> _SubLedgerTranList;

        public ObservableCollection<TSubLedgerTran> SubLedgerTranList
        {
            get => _SubLedgerTranList;
            set
            {
                _SubLedgerTranList = value;
                OnPropertyChanged(nameof(SubLedgerTranList));
            }
        }
        #endregion

        #region RelayCommand
        public RelayCommand DoubleClickDataGridCommand { get; set; }
        #endregion



        #endregion



        public SubLedgerOpeningBLViewModel(VoucherTypeEnum vt) : base(vt)
        {

            //For Entry Part
            JournalType = vt;
            Voucherprefix = GlobalClass.GetVoucherDefaultPrefix(vt);
            AddCommand = new RelayCommand(ExecuteAddCommand);

            // For BL...

            DoubleClickDataGridCommand = new RelayCommand(ExecuteDoubleClickDataGridCommand);
        }

        /// <summary>
        /// Puts a listed line back into the entry form for correction. The line is removed from the
        /// list, so it returns only if Add is pressed again.
        /// </summary>
        private void ExecuteDoubleClickDataGridCommand(object obj)
        {
            if (SelectedSubLedgerRow != null)
            {
                SubLedgerTranObj = new TSubLedgerTran();

                // Edits a copy rather than the listed object, so the form does not alter the row
                // while it is still in the list.
                SubLedgerTranObj = SelectedSubLedgerRow.CopyPropertyValues(new TSubLedgerTran()) as TSubLedgerTran;

                // Reselects the combo entry whose ACID equals the line's A_ACID. Single throws if
                // no entry, or more than one entry, has that ACID.
                SubLedgerTranObj.SubledgerItem = SubLedgerComboBoxList.Single(x => x.ACID == SubLedgerTranObj.A_ACID);

                // The nonzero side decides which checkbox is set. A line with both amounts zero
                // keeps its copied Amount and leaves both checkboxes as they were.
                if (SubLedgerTranObj.DRAMNT != 0)
                {
                    SubLedgerTranObj.Amount = SubLedgerTranObj.DRAMNT;
                    DebitCheck = true;
                    CreditCheck = false;
                }
                else if (SubLedgerTranObj.CRAMNT != 0)
                {
                    SubLedgerTranObj.Amount = SubLedgerTranObj.CRAMNT;
                    CreditCheck = true;
                    DebitCheck = false;

                }

                // Removing the row raises CollectionChanged, which lowers the totals by this
                // line's amounts.
                SubLedgerTranList.Remove(SelectedSubLedgerRow);
            }




        }

        /// <summary>
        /// A line is ignored unless a side is checked and its Amount is above zero. For example, an
        /// Amount of 0 or −50 is dropped silently.
        /// </summary>
        private void ExecuteAddCommand(object obj)
        {
            if (!DebitCheck && !CreditCheck)
            {
                return;
            }
            if (SubLedgerTranObj == null)
            {
                return;
            }
            if (SubLedgerTranObj.Amount <= 0)
            {
                return;
            }

            // Puts the amount on exactly one side and zeroes the other. This keeps the rule that
            // DRAMNT + CRAMNT equals Amount, which LoadVoucher relies on.
            if (DebitCheck)
            {
                SubLedgerTranObj.DRAMNT = SubLedgerTranObj.Amount;
                SubLedgerTranObj.CRAMNT = 0;
            }
            else if (CreditCheck)
            {
                SubLedgerTranObj.CRAMNT = SubLedgerTranObj.Amount;
                SubLedgerTranObj.DRAMNT = 0;
            }

            // Gives the line the current voucher's number, division, fiscal ID and type. These
            // values come from TrnMainBaseModelObj when Add is pressed.
            SubLedgerTranObj.VCHRNO = TrnMainBaseModelObj.VCHRNO;
            SubLedgerTranObj.CHALANNO = TrnMainBaseModelObj.CHALANNO;
            SubLedgerTranObj.DIVISION = TrnMainBaseModelObj.DIVISION;
            SubLedgerTranObj.PhiscalID = TrnMainBaseModelObj.PhiscalID;
            SubLedgerTranObj.VoucherType = TrnMainBaseModelObj.VoucherType;

            // Adding raises CollectionChanged, so both totals are recomputed from the whole list.
            SubLedgerTranList.Add(SubLedgerTranObj);

            // Starts a fresh line object so the next entry does not change the one just added to
            // the list.
            SubLedgerTranObj = new TSubLedgerTran();
        }

        /// <summary>
        /// Resets the form first, then prepares the next voucher. Focus moves to the account input
        /// after that, replacing the VoucharNo focus that UndoMethod sets.
        /// </summary>
        public override void NewMethod(object obj)
        {
            UndoMethod(null);
            forNewVoucher();
            FocusedElement = (short)FocusElements.account;
        }

        /// <summary>
        /// Builds a new SLBPM header, a blank line and an empty list, with the debit side checked.
        /// The handler is attached to the new list so totals follow it from the start.
        /// </summary>
        public override bool UndoMethod(object obj)
        {
            TrnMainBaseModelObj = new TrnMainBaseModel(VoucherTypeEnum.SLBPM, "");
            SubLedgerTranObj = new TSubLedgerTran();

            DebitCheck = true;
            CreditCheck = false;

            SubLedgerTranList = new ObservableCollection<TSubLedgerTran>();

            SubLedgerTranList.CollectionChanged += SubLedgerTranList_CollectionChanged;

            //For Entry Part

            if (_action != ButtonAction.Edit)
            {
                // The voucher number is kept while editing, so an undo during an edit stays on the
                // same voucher.
                vn = 0;
                VnString = string.Empty;
            }

            FocusedElement = (short)FocusElements.VoucharNo;
            return false;
        }

        /// <summary>
        /// Saves the voucher, dated on the first day of the fiscal year and without account lines,
        /// then its lines as sub-ledger lines of the voucher (RMD_SUBLEDGERTRAN), which the save
        /// of an edited voucher has cleared.
        /// </summary>
        public override void SaveMethod(object obj)
        {
            if (MessageBox.Show("You are going to save sub-ledger opening balances. Do you want to proceed?", "Sub-ledger Opening", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            try
            {
                // The voucher date is the first day of the current fiscal year, whatever date was
                // entered.
                TrnMainBaseModelObj.TRNDATE = GlobalClass.CurFiscalYear.BeginDate;
                CommonValuesForSaveTrnmain();
                // The header is saved with an empty account-line list. The amounts exist only as
                // sub-ledger lines.
                TrnMainBaseModelObj.TrntranList = new ObservableCollection<TrnTran>();
                var res = new TrnmainSaveAndLoad(TrnMainBaseModelObj).SaveData();
                // A status other than "ok" stops the save before any sub-ledger line is written,
                // and the returned result is shown as the error.
                if (res.status != "ok")
                {
                    MessageBox.Show(res.result.ToString(), "Sub-ledger Opening", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Dapper runs the INSERT once for each element of the projected sequence, so an
                // empty list inserts nothing. VoucherType is stored as the voucher's default
                // prefix rather than the enum value. A_ACID falls back to the chosen combo entry's
                // ACID when the line has none. An exception from these inserts reaches the catch
                // below after the header save has already completed.
                using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                    conn.Execute(@"INSERT INTO RMD_SUBLEDGERTRAN (VCHRNO, CHALANNO, DIVISION, PhiscalID, VoucherType, A_ACID, B_ACID, DRAMNT, CRAMNT, NARATION)
VALUES (@VCHRNO, @CHALANNO, @DIVISION, @PhiscalID, @VoucherType, @A_ACID, @B_ACID, @DRAMNT, @CRAMNT, @NARATION)", SubLedgerTranList.Select(x => new
                    {
                        TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.CHALANNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID,
                        VoucherType = GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), A_ACID = x.A_ACID ?? x.SubledgerItem?.ACID,
                        x.B_ACID, x.DRAMNT, x.CRAMNT, x.NARATION
                    }));
                SetAction(ButtonAction.Init);
                voucharList = null;
                MessageBox.Show("Records are saved sucessfully.", "Sub-ledger Opening", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Sub-ledger Opening", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void LoadMethod(object obj)
        {
            base.LoadMethod(obj);
        }

        /// <summary>Loads the voucher and its sub-ledger lines, each with its amount on the side it was saved.</summary>
        public override bool LoadVoucher()
        {
            if (!base.LoadVoucher())
                return false;
            // Dapper splits each result row at SERIAL: the columns before it fill the
            // TSubLedgerTran and the columns from SERIAL on fill the TSubLedger. Amount is rebuilt
            // as DRAMNT + CRAMNT. For example, a saved line with DRAMNT 500 and CRAMNT 0 loads
            // with Amount 500.
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                SubLedgerTranList = new ObservableCollection<TSubLedgerTran>(conn.Query<TSubLedgerTran, TSubLedger, TSubLedgerTran>(
                    @"SELECT S.A_ACID, S.B_ACID, S.DRAMNT, S.CRAMNT, S.NARATION, L.SERIAL, L.ACID, L.ACNAME FROM RMD_SUBLEDGERTRAN S LEFT JOIN RMD_SUBLEDGER L ON S.A_ACID = L.ACID
WHERE S.VCHRNO = @VCHRNO AND S.DIVISION = @DIVISION AND S.PhiscalID = @PhiscalID",
                    (s, l) => { s.SubledgerItem = l; s.Amount = s.DRAMNT + s.CRAMNT; return s; },
                    new { TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION, TrnMainBaseModelObj.PhiscalID }, splitOn: "SERIAL"));
            // Replacing the list raises no collection event, so the handler is attached and then
            // called once directly to compute totals for the loaded lines. The handler ignores its
            // arguments, so null is passed.
            SubLedgerTranList.CollectionChanged += SubLedgerTranList_CollectionChanged;
            SubLedgerTranList_CollectionChanged(SubLedgerTranList, null);
            return true;
        }


        #region Method... and common things.....

        /// <summary>
        /// Recomputes both totals over the whole list on every change. Lines created by Add hold
        /// their amount on one side only.
        /// </summary>
        public void SubLedgerTranList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            TotalDebitAmount = SubLedgerTranList.Sum(x => x.DRAMNT);
            TotalCreditAmount = SubLedgerTranList.Sum(x => x.CRAMNT);
        }

        private void TrnMainBaseModelObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_action == ButtonAction.Edit)
            {
                if (e.PropertyName == nameof(TrnMainBaseModelObj.VoucherNumber))
                {
                    ExecuteUndo(null);
                }
            }
        }

        #endregion

    }



}
