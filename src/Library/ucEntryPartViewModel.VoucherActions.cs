/*
 * Holds the voucher-level actions of the entry view model: starting a new voucher, posting,
 * parking and recalling parked vouchers, deleting, loading by number, and printing. Every action
 * works on the shared TrnMainBaseModelObj. Post, park, a successful delete and print all end with
 * UndoMethod, which resets the form. LoadMethod turns the typed number into a VCHRNO and selects
 * the matching voucharList entry before forLoad runs. LoadVoucher swaps in the stored voucher,
 * hooks its PropertyChanged and sets Tmode to "LOADED".
 */
using ImsPosLibrary.Helpers;
using POS.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using ImsPosLibrary.ViewModel;
using ImsPosLibraryCore.DataAccessLayer;


namespace POS.Library
{
    public partial class ucEntryPartViewModel : BaseViewModel
    {
        public RelayCommand IsTrn_dateEnableCommand { get; set; }


        public RelayCommand BrowseCommand { get; set; }

        public RelayCommand ViewDocumentCommand { get; set; }

        public RelayCommand DownloadCommand
        {
            // The getter builds a new RelayCommand on every read, so each binding access gets a
            // fresh instance that runs DownloadCsv.
            get => new RelayCommand(DownloadCsv);
        }


        /// <summary>
        /// Puts the form in NEW mode, stamps the division, the current user and a fresh guid, then
        /// has GlobalClass.GetNextNumber fill VoucherNumber for the selected series.
        /// </summary>
        public void forNewVoucher()
        {
            

            Tmode = "NEW";
            TrnMainBaseModelObj.DIVISION = selectedDivision?.INITIAL ?? GlobalClass.DIVISION;
            TrnMainBaseModelObj.TRNUSER = GlobalClass.CurUser.UNAME;
            TrnMainBaseModelObj.guid = Guid.NewGuid().ToString();
            GlobalClass.GetNextNumber(TrnMainBaseModelObj, SelectedVoucherSeries);
            // Below suffix level 3 the displayed number carries the suffix: number 15 with suffix
            // "A" gives "15-A", and an empty suffix still leaves the dash, giving "15-".
            if (GlobalSetting.EnableSuffix < 3)
            {
                _VnWithSuffix = TrnMainBaseModelObj.VoucherNumber.ToString() + "-" + (string.IsNullOrEmpty(TrnMainBaseModelObj.VoucherSuffix) ? "" : TrnMainBaseModelObj.VoucherSuffix);
            }
            else
            {
                _VnWithSuffix = TrnMainBaseModelObj.VoucherNumber.ToString();
            }
            _vn = TrnMainBaseModelObj.VoucherNumber;
            SetWarehouse(TrnProdObj);

            // The backing fields are set directly, so the three notifications must be raised by
            // hand or the bound number fields keep showing the old voucher.
            _vnString = _vn.ToString();
            OnPropertyChanged("VnString");
            OnPropertyChanged("vn");
            OnPropertyChanged("VnWithSuffix");

        }

        /// <summary>
        /// Records the posting user, then posts through daTran. The voucher list is refreshed
        /// before the form is reset so the list shows the new posted state. An exception is shown
        /// with "(PostMethod)" appended, and the reset is skipped.
        /// </summary>
        public override void PostMethod(object obj)
        {
            try
            {
                this.TrnMainBaseModelObj.POSTUSER = GlobalClass.CurUser.username;
                daTran.PostVoucher(TrnMainBaseModelObj);

                this.GetVoucharlist();
                MessageBox.Show("Voucher successfully posted", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.UndoMethod(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "(PostMethod)");
            }
        }

        public override bool CanExecutePost(object obj)
        {
            if (this.TrnMainBaseModelObj != null)
            {
                // Only a voucher whose POST flag is 0 can be posted, so a posted voucher cannot be
                // posted twice. With no voucher object, the base rule alone decides.
                return base.CanExecutePost(obj) && (this.TrnMainBaseModelObj.POST == 0);
            }
            else
            {
                return base.CanExecutePost(obj);
            }
        }

        /// <summary>
        /// Works as a toggle. An empty product list opens the parked-voucher dialog to recall one,
        /// and a non-empty list parks the current voucher.
        /// </summary>
        public override void HoldMethod(object obj)
        {
            try
            {
                // to load parked vouchers
                if (TrnMainBaseModelObj.ProdList.Count == 0)
                {
                    var vm = new ParkedVoucherViewModel(TempVoucherName);
                    wParkedVouchers wParkedVouchers = new wParkedVouchers
                    {
                        DataContext = vm
                    };
                    wParkedVouchers.ShowDialog();
                    if (wParkedVouchers.DialogResult.Value)
                    {
                        // The chosen parked voucher replaces the current one only when the dialog
                        // returned true. The form is not reset, so the user goes on editing the
                        // recalled voucher.
                        this.TrnMainBaseModelObj = vm.TrnMainBaseModelObj;
                    }
                }
                else
                {
                    // to park vouchers
                    TrnMainBaseModelObj.TRNDATE = DateTime.Today;

                    var lst = TempVouchers.GetParkedVouchers(TempVoucherName);
                    if (lst!=null && lst.Count() > 0)
                    {
                        // The next key comes from the highest existing name: the part after its
                        // first dash is parsed, incremented and padded to two digits, so a highest
                        // name ending "-07" gives "08". Max compares the names as strings, which
                        // keeps numeric order while they share the two-digit padding.
                        TempVouchers.HoldBill(TempVoucherName, (int.Parse(lst.Max().Split('-')[1]) + 1).ToString().PadLeft(2, '0'), this.TrnMainBaseModelObj);
                    }
                    else
                    {
                        // The first voucher parked under this name gets "01".
                        TempVouchers.HoldBill(TempVoucherName, "01", this.TrnMainBaseModelObj);
                    }
                    MessageBox.Show("Voucher successfully Parked");
                    this.UndoMethod(null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "(HoldMethod)");
            }
        }

        /// <summary>
        /// Asks for confirmation first, then returns quietly when there is no voucher or no VCHRNO
        /// to delete. Deletion goes through TrnmainSaveAndLoad with the condition from
        /// GetExtraCondition.
        /// </summary>
        public override void DeleteMethod(object obj)
        {
            if (MessageBox.Show("Are you sure you want to delete the record?", GlobalClass.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            if (this.TrnMainBaseModelObj == null || string.IsNullOrEmpty(this.TrnMainBaseModelObj.VCHRNO)) return;

            try
            {
                TrnmainSaveAndLoad memData = new TrnmainSaveAndLoad(this.TrnMainBaseModelObj);

                FunctionResponse functionResponse = memData.DeleteData(GetExtraCondition());

                // The transit clear voucher is deleted only when the main delete
                // reported "ok".
                if (functionResponse.status == "ok" && this.TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.BranchTransfer && GlobalSetting.EnableTransitWareHouseInBranchTransfer == 1)
                {
                    memData.DeleteTransitClearVoucher();
                }

                if (functionResponse.status == "ok")
                {
                    System.Windows.MessageBox.Show("Record deleted successfully", GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Drops the cached list that still holds the deleted voucher.
                    voucharList = null;
                    this.UndoMethod(null);
                }
                else
                {
                    // When deletion fails, the response's result is the text shown to the user.
                    System.Windows.MessageBox.Show(functionResponse.result.ToString(), GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception e)
            {
                // GetBaseException surfaces the innermost exception's message rather than a
                // wrapper's.
                System.Windows.MessageBox.Show(e.GetBaseException().Message, GlobalClass.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public override void LoadMethod(object obj)
        {
            // POST is kept so it can be restored if no list entry matches below.
            var post = TrnMainBaseModelObj.POST;
            // When the typed number differs from the selected entry's VNO, VCHRNO is rebuilt from
            // the number, the division and the fiscal id, then prefixed with VoucherPrefix. The
            // list is re-fetched only when it lacks that VCHRNO. Otherwise the selected entry's
            // VCHRNO is used as is.
            if (vn.ToString() != ((dynamic)selectedVouchar)?.VNO)
            {
                // With no division selected, the current global division is used, as for a new
                // voucher.
                var result = GlobalClass.CreateVchrno(vn.ToString(), selectedDivision?.INITIAL ?? GlobalClass.DIVISION, TrnMainBaseModelObj.PhiscalID);
                string vchn = result.Item2;
                TrnMainBaseModelObj.VCHRNO = TrnMainBaseModelObj.VoucherPrefix + vchn;
                TrnMainBaseModelObj.DIVISION = selectedDivision?.INITIAL ?? GlobalClass.DIVISION;
                if (!voucharList.Any(x => ((dynamic)x).VCHRNO == TrnMainBaseModelObj.VCHRNO))
                {
                    GetVoucharlist();
                }
                selectedVouchar = voucharList.FirstOrDefault(x => ((dynamic)x).VCHRNO == TrnMainBaseModelObj.VCHRNO);
            }
            else
            {
                TrnMainBaseModelObj.VCHRNO = ((dynamic)selectedVouchar).VCHRNO;
                TrnMainBaseModelObj.DIVISION = selectedDivision?.INITIAL ?? GlobalClass.DIVISION;
            }
            // POST comes from the matched entry, and if nothing matched, the value read at the
            // start is kept.
            TrnMainBaseModelObj.POST = ((dynamic)selectedVouchar)?.POST ?? post;
            forLoad();
        }

        /// <summary>
        /// Uses the PDF designer when a print configuration validates "ok" for the voucher type's
        /// default prefix; otherwise it prints the RDLC invoice. The form is reset after printing
        /// in either case.
        /// </summary>
        public override void PrintMethod(object obj)
        {
            var temp = ImsPosLibraryCore.Helper.Extensions.ValidateInPdfPrintConfig(ConnectionDbInfo.ConnectionString, GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType));
            if (temp.status == "ok")
            {
                PrintFunction.PdfDesignerPrint(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION,
                        TrnMainBaseModelObj.PhiscalID, GlobalClass.GetVoucherDefaultPrefix(TrnMainBaseModelObj.VoucherType), "", "");
            }
            else
            {
                ImsPosLibrary.Helpers.PrintRdlcHelper.PrintRdlTIBill(TrnMainBaseModelObj.VCHRNO, TrnMainBaseModelObj.DIVISION,
                                this.TrnMainBaseModelObj.PhiscalID, "", "", TrnMainBaseModelObj.VoucherType, true, "Invoice", "");
            }
            UndoMethod(null);
        }

        /// <summary>
        /// Returns true and switches the form to loaded mode when a voucher is found. When none is
        /// found, it shows a message and returns false, leaving the current object in place.
        /// </summary>
        public virtual bool LoadVoucher()
        {
            TrnmainSaveAndLoad trnmain = new TrnmainSaveAndLoad(this.TrnMainBaseModelObj);
            trnmain.ConnString = ConnectionDbInfo.ConnectionString;
            trnmain.HasMultiCurrencyEnabled = this.EnableForex;
            var res = trnmain.LoadVoucher(TrnMainBaseModelObj.VoucherType, "", "", "");

            if (res != null)
            {
                // CheckTrn_Date starts true and is cleared below if the loaded voucher has no
                // TRN_DATE.
                this._CheckTrn_Date = true;
                this.OnPropertyChanged("CheckTrn_Date");
                this.TrnMainBaseModelObj = res;
                TrnMainBaseModelObj.ServiceChargeValue = TrnMainBaseModelObj.STAX.ToString("#0.00");
                TrnMainBaseModelObj.RoundOffValue = TrnMainBaseModelObj.ROUNDOFF.ToString("#0.00");
                TrnMainBaseModelObj.SetDefaultVoucherName(TrnMainBaseModelObj.VoucherType);

                // A stored voucher without a prefix falls back to its abbreviation name, so later
                // VCHRNO building in LoadMethod still has a prefix.
                if (string.IsNullOrEmpty(TrnMainBaseModelObj.VoucherPrefix))
                {
                    TrnMainBaseModelObj.VoucherPrefix = TrnMainBaseModelObj.VoucherAbbName;
                }

                if (!TrnMainBaseModelObj.TRN_DATE.HasValue)
                {
                    this._CheckTrn_Date = false;
                    this.OnPropertyChanged("CheckTrn_Date");
                }

                this.OnPropertyChanged("SelectedDivision");
                this.OnPropertyChanged("SelectedCashParty");
                this.OnPropertyChanged("SelectedCostcenter");
                this.OnPropertyChanged("SelectedPurchaseAccount");


                // A stored flat discount takes over from line discounts: OverWriteIndDiscount is
                // cleared and the total goes into FlatDiscountValue as text.
                if (this.TrnMainBaseModelObj.TOTALFLATDISCOUNT != 0m)
                {
                    TrnMainBaseModelObj.OverWriteIndDiscount = 0;
                    TrnMainBaseModelObj.FlatDiscountValue = TrnMainBaseModelObj.TOTALFLATDISCOUNT.ToString();
                }
                // Sums the line AMOUNTs through GParse.ToDecimal, so lines of 100 and 50.5 give
                // "150.5".
                total = TrnMainBaseModelObj.ProdList.Sum(i => GParse.ToDecimal(i.AMOUNT)).ToString();


                if (TrnMainBaseModelObj.VoucherType == VoucherTypeEnum.OpeningBalanceAdjustment)
                {
                    TrnMainBaseModelObj.StockAdjustmentProd = trnmain.GetAdjustmentProd();
                }
                // Recalculation runs after the discount and adjustment products are set, so the
                // totals include them.
                this.TrnMainBaseModelObj.ReCalculateBill();
                this.Refno = TrnMainBaseModelObj.REFBILL;

                GetVehicleDetails();

                this.SetAction(ButtonAction.OnTran_Mode);
                // From here on, edits to the loaded voucher reach
                // TrnMainBaseModelObj_PropertyChanged.
                TrnMainBaseModelObj.PropertyChanged += TrnMainBaseModelObj_PropertyChanged;
                this.Tmode = "LOADED";
                CheckIsAudited();
                return true;
            }
            else
            {
                MessageBox.Show("Invalid Voucher Number.Please enter valid voucher number", "Opening Balance Entry", System.Windows.MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// The argument must be a bool. A failed cast or date conversion is reported through
        /// IMSErrorHandler instead of being thrown.
        /// </summary>
        private void OnEnableTrn_date(object arg)
        {
            try
            {
                bool enableSort = (bool)arg;
                isTrn_dateEnabled = enableSort;
                // BS_DATE is derived from TRN_DATE through GetBSDate only when the date is enabled
                // and present.
                if (TrnMainBaseModelObj.TRN_DATE.HasValue && isTrn_dateEnabled)
                {
                    TrnMainBaseModelObj.BS_DATE = GlobalClass.GetBSDate(TrnMainBaseModelObj.TRN_DATE.Value);
                }
            }
            catch (Exception ex)
            {
                ImsPosLibraryCore.Helper.IMSErrorHandler.OnErrorCaught(new ImsPosLibraryCore.Helper.ImsExceptionArgs("ucEntryPart.OnEnableTrn_dateEnable", ex.Message, ex, true));
            }
        }

        /// <summary>
        /// Supplies the extra condition passed to DeleteData. The base returns empty, and derived
        /// view models can override it to narrow the delete.
        /// </summary>
        protected virtual string GetExtraCondition()
        {
            return string.Empty;
        }
    }
}
