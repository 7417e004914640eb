/*
 * Lets the user choose a date range and one of six voucher types, then prints each matching
 * voucher of the current division in turn. Each end of the range is held twice, as a DateTime and
 * as a BSDATE string. The setters of each pair convert through GlobalClass and announce both
 * sides, so either form can be edited. PrintMethod reads DATE1, DATE2 and SelectedVoucherType when
 * it is called, queries the transaction headers and passes each voucher number to PrintRdlcHelper.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using Dapper;

namespace POS.ViewModel.Utilities
{
    class BulkVoucherPrintViewModel : BaseViewModel
    {
        private DateTime _Date1;
        private DateTime _Date2;
        private string _BSDATE1;
        private string _BSDATE2;

        public DateTime DATE1
        {
            get => _Date1;
            set
            {
                if (_Date1 == value) return;
                _Date1 = value;
                OnPropertyChanged("DATE1");
                // The string side is replaced and announced only when the conversion gives
                // different text, so a bound view sees no spurious BSDATE1 change.
                string bsdate = GlobalClass.GetBSDate(_Date1);
                if (bsdate != _BSDATE1)
                {
                    _BSDATE1 = bsdate;
                    OnPropertyChanged("BSDATE1");
                }
            }
        }
        public DateTime DATE2
        {
            get => _Date2;
            set
            {
                if (_Date2 == value) return;
                _Date2 = value;
                OnPropertyChanged("DATE2");
                string bsdate = GlobalClass.GetBSDate(_Date2);
                if (bsdate != _BSDATE2)
                {
                    _BSDATE2 = bsdate;
                    OnPropertyChanged("BSDATE2");
                }
            }
        }

        public string BSDATE1
        {
            get => _BSDATE1;
            set
            {
                if (value == null) return;
                DateTime? datetime = GlobalClass.GetAdDate(value);
                // When the text does not convert, nothing is stored but BSDATE1 is still
                // announced, so a bound view can re-read the old value and drop the typed text.
                if (!datetime.HasValue)
                {
                    OnPropertyChanged("BSDATE1");
                    return;
                }
                else if (datetime != _Date1)
                {
                    _Date1 = datetime.Value;
                    OnPropertyChanged("DATE1");
                }
                // The typed text is stored as entered rather than re-formatted from _Date1, and
                // DATE1 is announced only when the converted date actually differs.
                _BSDATE1 = value;
                OnPropertyChanged("BSDATE1");
            }
        }
        public string BSDATE2
        {
            get => _BSDATE2;
            set
            {
                if (value == null) return;
                DateTime? datetime = GlobalClass.GetAdDate(value);
                if (!datetime.HasValue)
                {
                    OnPropertyChanged("BSDATE2");
                    return;
                }
                else if (datetime != _Date2)
                {
                    _Date2 = datetime.Value;
                    OnPropertyChanged("DATE2");
                }
                _BSDATE2 = value;
                OnPropertyChanged("BSDATE2");
            }
        }
        public List<VoucherTypeEnum> VoucherTypes { get; set; }
        private VoucherTypeEnum _SelectedVoucherType;
        public VoucherTypeEnum SelectedVoucherType
        {
            get => _SelectedVoucherType;
            set
            {
                _SelectedVoucherType = value;
                OnPropertyChanged(nameof(SelectedVoucherType));
            }
        }

        public BulkVoucherPrintViewModel()
        {
            // Both ends start at today and the DATE setters fill BSDATE1 and BSDATE2, so the range
            // covers one day until it is changed.
            DATE1 = DATE2 = DateTime.Today;
            InitializeVoucherTypes();
            PrintEnabled = true;
        }

        private void InitializeVoucherTypes()
        {
            VoucherTypes = new List<VoucherTypeEnum>()
            {
                VoucherTypeEnum.SalesInvoice, VoucherTypeEnum.SalesReturn,
                VoucherTypeEnum.DBNote, VoucherTypeEnum.SalesChallan,
                VoucherTypeEnum.ChallanReturn, VoucherTypeEnum.OrderVoucher,
            };
        }

        public override void PrintMethod(object obj)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(GlobalClass.DataConnectionString))
                {
                    // Rows must match the division (LIKE, so a pattern in GlobalClass.DIVISION
                    // widens the match), the default prefix of the chosen type, and a TRNDATE
                    // between DATE1 and DATE2 with both ends included. If DATE1 is after DATE2, no
                    // rows return and nothing prints. The sort drops the first two characters of
                    // VNUM and orders the rest as a number: for SI12, LEN is 4 and RIGHT gives 12,
                    // so SI12 prints after SI9.
                    IEnumerable<TrnMainBaseModel> trnMains = cnn.Query<TrnMainBaseModel>(
@"SELECT M.VCHRNO, M.DIVISION, PhiscalID, M.CHALANNO, TRNDATE, BSDATE, TRNTIME, TRNMODE, M.VOUCHERTYPE VoucherAbbName 
FROM RMD_TRNMAIN M 
WHERE M.DIVISION LIKE @DIVISION 
AND M.VOUCHERTYPE = @VOUCHERTYPE
AND M.TRNDATE BETWEEN @DATE1 AND @DATE2 
ORDER BY CONVERT(INT,RIGHT(VNUM, LEN(VNUM)-2))", new { DATE1, DATE2, DIVISION = GlobalClass.DIVISION, VOUCHERTYPE = GlobalClass.GetVoucherDefaultPrefix(SelectedVoucherType) });

                    // Each voucher is printed by its own call with the selected type. An exception
                    // stops the loop: vouchers already printed stay printed, the rest are skipped,
                    // and the message box reports the error.
                    foreach (var item in trnMains)
                    {
                        PrintRdlcHelper.PrintRdlTIBill(item.VCHRNO, item.DIVISION, item.PhiscalID, "", "", this.SelectedVoucherType,
                            false, "Invoice", "");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Voucher Posting", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
