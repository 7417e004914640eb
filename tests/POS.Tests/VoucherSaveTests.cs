/*
 * Checks three save rules: which unposted vouchers WaitsForPosting holds back, the default
 * ApprovedDate of a new Requisition_Detail, and PrepareTranList's "accountbase" mode, which keeps
 * the account lines as entered and fills in what they need for saving.
 */
using System;
using System.Data.SqlTypes;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>Accounting and stock vouchers: what their saves keep and where.</summary>
    public class VoucherSaveTests
    {
        [Theory]
        [InlineData(VoucherTypeEnum.Sales, 0, true)]
        [InlineData(VoucherTypeEnum.TaxInvoice, 0, true)]
        [InlineData(VoucherTypeEnum.LocalPurchaseInvoice, 0, true)]
        [InlineData(VoucherTypeEnum.Sales, 1, false)]
        [InlineData(VoucherTypeEnum.JournalVoucher, 0, false)]
        [InlineData(VoucherTypeEnum.IncomeVoucher, 0, false)]
        [InlineData(VoucherTypeEnum.OB, 0, false)]
        public void UnpostedVoucherOfAPostedTypeLeavesItsAccountLinesForPosting(VoucherTypeEnum type, byte post, bool waits)
        {
            // True only for the sales and purchase invoice types with POST 0; a posted sale and
            // the journal, income and opening vouchers give false.
            Assert.Equal(waits, TrnmainSaveAndLoad.WaitsForPosting(new TrnMainBaseModel { VoucherType = type, POST = post }));
        }

        [Fact]
        public void RequisitionLineAddedOnTheScreenHasADateTheTableTakes()
        {
            var line = new Requisition_Detail { Mcode = "M1", Quantity = 2 };
            // SqlDateTime.MinValue is later than DateTime's default value, so a line left with an
            // unset date would fall outside the range a SQL datetime column accepts.
            Assert.InRange(line.ApprovedDate, SqlDateTime.MinValue.Value, SqlDateTime.MaxValue.Value);
        }

        [Fact]
        public void AccountVoucherKeepsTheLinesEnteredWithTheirSubLedgerLines()
        {
            var sub = new TSubLedgerTran { A_ACID = "SL1", DRAMNT = 40 };
            var debit = new TrnTran { A_ACID = "EX1", DRAMNT = 100 };
            debit.SubledgerTranList.Add(sub);
            var voucher = new TrnMainBaseModel { VoucherType = VoucherTypeEnum.ExpensesVoucher, VCHRNO = "EV1-A-1", DIVISION = "A", TRNAC = "CA1" };
            voucher.ProdList.Add(new TrnProd { AMOUNT = 5 });
            voucher.TrntranList.Add(debit);
            voucher.TrntranList.Add(new TrnTran { A_ACID = "CA1", CRAMNT = 100 });

            // The product line is present, yet the count of 2 below shows it adds no account line
            // in this mode.
            voucher.PrepareTranList("accountbase");

            Assert.Equal(2, voucher.TrntranList.Count);
            // The entered debit line object itself is kept, not a copy.
            Assert.Same(debit, voucher.TrntranList[0]);
            // The debit line takes the voucher's TRNAC as B_ACID while the credit line gets none;
            // the sub-ledger line takes the voucher's number and type.
            Assert.Equal("CA1", debit.B_ACID);
            Assert.Null(voucher.TrntranList[1].B_ACID);
            Assert.Equal("EV1-A-1", sub.VCHRNO);
            Assert.Equal(VoucherTypeEnum.ExpensesVoucher, sub.VoucherType);
        }
    }
}
