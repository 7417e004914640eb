using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Linq;
using Xunit;

namespace POS.Tests
{
    /// <summary>The ledger lines of the income and expenses vouchers.</summary>
    public class IncomeExpenseLedgerTests
    {
        /// <summary>Income credited 1000 is saved against the cash or bank account debited 1000.</summary>
        [Fact]
        public void AccountBaseLinesGetTheCashLineForWhatTheyLeaveUnbalanced()
        {
            var voucher = new TrnMainBaseModel { VoucherType = VoucherTypeEnum.IncomeVoucher, VCHRNO = "IV1-A-1", TRNAC = "CA1" };
            voucher.TrntranList.Add(new TrnTran { A_ACID = "IN1", CRAMNT = 1000 });

            voucher.PrepareTranList("accountbase");

            var cash = Assert.Single(voucher.TrntranList, x => x.A_ACID == "CA1");
            Assert.Equal(1000, cash.DRAMNT);
            Assert.Equal("IV1-A-1", cash.VCHRNO);
            Assert.Equal(voucher.TrntranList.Sum(x => x.CRAMNT), voucher.TrntranList.Sum(x => x.DRAMNT));
        }
    }
}
