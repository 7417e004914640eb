/*
 * Checks that a sales or purchase voucher round-trips through TrnmainSaveAndLoad. SetLines sorts
 * rows into ordinary and extra lines, and the private MainRow object must match the private
 * MainColumns list name for name. LoadedType settles a loaded voucher's type from the type asked
 * for and the stored prefix, and each screen's type maps to its own prefix and tables. The head
 * test reaches private members through reflection, so renaming MainColumns or MainRow breaks it
 * only at run time.
 */
using System;
using System.Linq;
using System.Reflection;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>Sales and purchase vouchers: what a save writes is what the load reads back, under the screen's own type.</summary>
    public class SalesPurchaseSaveLoadTests
    {
        [Fact]
        public void ExtraRowsReadBackApartFromTheLinesSoTotalsAreNotDoubled()
        {
            // Round-off is off so TOTAMNT is compared as a plain sum; the setting is static, so it
            // stays set for later tests in the same process.
            GlobalSetting.EnableRoundoff = 0;
            var line = new TrnProd { MCODE = "A", ALTRATE = 50, AltQty = 2 };
            // Same item and rate as the ordinary line, but marked ADDTIONALROW = 1 with its
            // quantity on the incoming side.
            var extra = new TrnProd { MCODE = "A", ALTRATE = 50, ALTQTY_IN = 2, ADDTIONALROW = 1 };
            var voucher = new TrnMainBaseModel();
            TrnmainSaveAndLoad.SetLines(voucher, new[] { line, extra });
            voucher.ReCalculateBill();
            Assert.Equal(new[] { line }, voucher.ProdList);
            Assert.Equal(new[] { extra }, voucher.AdditionProdList);
            // The expected 100 is the ordinary line's 50 × 2 alone, so the extra row's amount is
            // not added into TOTAMNT.
            Assert.Equal(100m, voucher.TOTAMNT);
        }

        [Fact]
        public void TheHeadASaveWritesHasTheColumnsTheLoadReads()
        {
            // MainColumns is one comma-separated string; each name is trimmed and upper-cased so
            // that spacing and case don't affect the comparison.
            var columns = ((string)typeof(TrnmainSaveAndLoad).GetField("MainColumns", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                .Split(',').Select(c => c.Trim().ToUpperInvariant()).ToList();
            var save = new TrnmainSaveAndLoad(new TrnMainBaseModel(VoucherTypeEnum.Sales) { EXPORT = 1, EXRATE = 132.5m, FCurrency = "USD" });
            var row = typeof(TrnmainSaveAndLoad).GetMethod("MainRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(save, null);
            // Property names of the row MainRow builds, upper-cased; VOUCHERTYPE and STAXVALUE are
            // left out, so they may sit on the row without a matching column.
            var written = row.GetType().GetProperties().Select(p => p.Name.ToUpperInvariant()).Except(new[] { "VOUCHERTYPE", "STAXVALUE" }).ToList();
            // Together with the next check this requires the same names both ways: no written
            // property without a column, and no column the row lacks.
            Assert.Empty(written.Except(columns));
            Assert.Empty(columns.Except(written));
            // Assert.Subset takes the superset first, so this requires each listed name, including
            // the currency and bill-to ones, to be among MainColumns.
            Assert.Subset(columns.ToHashSet(), new[] { "EXRATE", "FCURRENCY", "EXPORT", "VMODE", "BILLTOTEL", "BILLTOPAN" }.ToHashSet());
            Assert.Equal("USD", row.GetType().GetProperty("FCURRENCY").GetValue(row));
        }

        [Theory]
        [InlineData(VoucherTypeEnum.LocalPurchase, "PI", VoucherTypeEnum.LocalPurchase)]
        [InlineData(VoucherTypeEnum.Sales, "TI ", VoucherTypeEnum.Sales)]
        [InlineData(VoucherTypeEnum.Delivery, "DL", VoucherTypeEnum.Delivery)]
        [InlineData(VoucherTypeEnum.Sales, "SR", VoucherTypeEnum.SalesReturnVoucher)]
        [InlineData(VoucherTypeEnum.None, "CN", VoucherTypeEnum.CreditNote)]
        public void ALoadedVoucherKeepsTheTypeItWasAskedForWhereItsPrefixIsStored(VoucherTypeEnum asked, string stored, VoucherTypeEnum loaded)
        {
            // A stored "SR" loads as SalesReturnVoucher though Sales was asked for, "CN" loads as
            // CreditNote when None was asked, and "TI " with its trailing space still loads as
            // Sales.
            Assert.Equal(loaded, TrnmainSaveAndLoad.LoadedType(asked, stored));
        }

        [Fact]
        public void EachScreenSavesUnderItsOwnTypeAndTables()
        {
            // Delivery in (goods received) is not a purchase invoice; a sales return is not a sale.
            Assert.Equal("GR", GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.Purchase));
            // The Purchase type is the goods-received voucher with its own head table, and
            // GetVoucherType maps its prefix back to Purchase.
            Assert.Equal("GRNMAIN", TransactionTableResolver.GetPrimaryMain(VoucherTypeEnum.Purchase));
            Assert.Equal(VoucherTypeEnum.Purchase, GlobalClass.GetVoucherType("GR"));
            Assert.Equal("PI", GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.LocalPurchase));
            Assert.Equal("SR", GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.SalesReturn));
            Assert.NotEqual(GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.Sales), GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.SalesReturn));
        }
    }
}
