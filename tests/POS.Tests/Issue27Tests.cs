using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace POS.Tests
{
    /// <summary>Issue 27: the ledger lines of the income and expenses vouchers, and the stock conversion's produced rate.</summary>
    public class Issue27Tests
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

        /// <summary>
        /// The produced line's rate is the issued total divided by the quantity produced wherever it
        /// is set (add, recipe and load), so a loaded conversion saves its produced value unchanged.
        /// </summary>
        [Fact]
        public void StockConversionTakesTheProducedRatePerUnitEverywhere()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "POS.slnx")))
                dir = dir.Parent;
            var code = File.ReadAllText(Path.Combine(dir.FullName, "src", "ViewModel", "StockConversionViewModel.cs"));
            var rates = Regex.Matches(code, @"ProductionTrnProdObj\.ALTRATE = ([^;]+);").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(3, rates.Count);
            Assert.All(rates, r => Assert.EndsWith("/ ProductionTrnProdObj.ALTQTY_IN", r));
        }
    }
}
