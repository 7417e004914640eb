/*
 * Builds bills from lines with a given AMOUNT and checks the arithmetic of ReCalculateBill and the
 * FlatDiscountValue setter. The constructor fixes the static settings (VAT 13%, round-off and
 * service charge off) before each test, as xUnit creates a new instance for every test.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>The arithmetic of a voucher's lines: discount, VAT, totals, flat discount and round-off.</summary>
    public class VoucherRulesTests
    {
        public VoucherRulesTests()
        {
            GlobalSetting.VATRate = 0.13m;
            GlobalSetting.EnableRoundoff = 0;
            GlobalSetting.GblEnableServiceCharge = 0;
        }

        private static TrnMainBaseModel Bill(params TrnProd[] lines)
        {
            var bill = new TrnMainBaseModel();
            foreach (var line in lines) bill.ProdList.Add(line);
            return bill;
        }

        [Fact]
        public void PercentDiscountComesOffBeforeVatOnATaxableLine()
        {
            var line = new TrnProd { AMOUNT = 200, IDIS = "10%", ISVAT = 1 };
            var bill = Bill(line);
            bill.ReCalculateBill();
            Assert.Equal(20m, line.DISCOUNT);
            Assert.Equal(180m, bill.TAXABLE);
            // 10% of 200 = 20 off, taxable 180, VAT 180 × 0.13 = 23.4, net 180 + 23.4 = 203.4.
            Assert.Equal(23.4m, bill.VATAMNT);
            Assert.Equal(203.4m, bill.NETAMNT);
        }

        [Fact]
        public void NonVatLineIsNonTaxableWithoutVat()
        {
            var bill = Bill(new TrnProd { AMOUNT = 100, ISVAT = 0 }, new TrnProd { AMOUNT = 50, ISVAT = 1 });
            bill.ReCalculateBill();
            Assert.Equal(150m, bill.TOTAMNT);
            Assert.Equal(100m, bill.NONTAXABLE);
            // VAT falls only on the 50 line: 50 × 0.13 = 6.5, net 150 + 6.5 = 156.5.
            Assert.Equal(6.5m, bill.VATAMNT);
            Assert.Equal(156.5m, bill.NETAMNT);
        }

        [Fact]
        public void FlatDiscountIsSpreadByLineAmount()
        {
            var a = new TrnProd { AMOUNT = 100 };
            var b = new TrnProd { AMOUNT = 200 };
            var bill = Bill(a, b);
            bill.FlatDiscountValue = "30";
            // 30 is split in the ratio 100 : 200 into 10 and 20; setting FlatDiscountValue alone
            // brings NETAMNT to 300 − 30 = 270, with no ReCalculateBill call.
            Assert.Equal(10m, a.FLATDISCOUNT);
            Assert.Equal(20m, b.FLATDISCOUNT);
            Assert.Equal(270m, bill.NETAMNT);
        }

        [Fact]
        public void RoundOffMakesTheNetWholeAndKeepsTheDifference()
        {
            // Overrides the constructor's setting for this test only; the next test's constructor
            // sets it back to 0.
            GlobalSetting.EnableRoundoff = 1;
            var bill = Bill(new TrnProd { AMOUNT = 100, ISVAT = 1 }, new TrnProd { AMOUNT = 0.6m });
            bill.ReCalculateBill();
            // 100 + 13 VAT + 0.6 = 113.6, rounded up to 114, with the 0.4 added kept in ROUNDOFF.
            Assert.Equal(114m, bill.NETAMNT);
            Assert.Equal(0.4m, bill.ROUNDOFF);
        }
    }
}
