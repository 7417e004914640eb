/*
 * Checks how a voucher picks its accounts and tables. PrepareTranList posts to a default account
 * chosen by voucher type and line direction, and Sales uses TRNMAIN and TRNPROD.
 * TrnProd.TurnOutward moves a line's quantities to the outgoing side.
 */
using System.Collections.ObjectModel;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>Sales and purchase vouchers: their default account, their tables and the debit note's direction.</summary>
    public class VoucherAccountTests
    {
        [Theory]
        [InlineData(VoucherTypeEnum.Sales, 0, 1, "SA")]
        [InlineData(VoucherTypeEnum.ProformaInvoice, 0, 1, "SA")]
        [InlineData(VoucherTypeEnum.CreditNoteItemBase, 1, 0, "SRA")]
        [InlineData(VoucherTypeEnum.PurchaseReturn, 0, 1, "PRA")]
        public void AVoucherWithNoAccountChosenPostsToItsTypesDefaultAccount(VoucherTypeEnum type, decimal qtyIn, decimal qtyOut, string account)
        {
            // DefaultAccounts is static, so each case sets all four accounts again before building
            // its voucher.
            TrnMainBaseModel.DefaultAccounts = new DefaultAccount { SalesAc = "SA", SalesReturnAc = "SRA", PurchaseAc = "PA", PurchaseReturnAc = "PRA" };
            // TRNAC is set to a different account, PA1; the line's REALQTY_IN or RealQty sets the
            // direction, inward for the credit note case and outward for the others.
            var voucher = new TrnMainBaseModel { VoucherType = type, TRNAC = "PA1", TOTAMNT = 100, NETAMNT = 100,
                ProdList = new ObservableCollection<TrnProd> { new TrnProd { REALQTY_IN = qtyIn, RealQty = qtyOut } } };
            voucher.PrepareTranList("");
            // Only the presence of a line on the default account is checked, not its amount or
            // side.
            Assert.Contains(voucher.TrntranList, x => x.A_ACID == account);
        }

        [Fact]
        public void SalesAreSavedInTheTablesTheGivenReadsReadThemFrom()
        {
            // RMD_TRNMAIN/RMD_TRNPROD are the database's views over all voucher tables: nothing is saved into them.
            Assert.Equal("TRNMAIN", TransactionTableResolver.GetPrimaryMain(VoucherTypeEnum.Sales));
            Assert.Equal("TRNPROD", TransactionTableResolver.GetPrimaryProd(VoucherTypeEnum.Sales));
        }

        [Fact]
        public void ADebitNoteTakesItsLinesOutAndLeavesALineAlreadyOutward()
        {
            var entered = new TrnProd { REALQTY_IN = 6, ALTQTY_IN = 2 };
            var saved = new TrnProd { RealQty = 6, AltQty = 2 };
            entered.TurnOutward();
            saved.TurnOutward();
            // Both end with the same values: inward quantities move to RealQty and AltQty with the
            // inward fields zeroed, and the already outward line is unchanged.
            Assert.Equal((6m, 0m, 2m, 0m), (entered.RealQty, entered.REALQTY_IN, entered.AltQty, entered.ALTQTY_IN));
            Assert.Equal((6m, 0m, 2m, 0m), (saved.RealQty, saved.REALQTY_IN, saved.AltQty, saved.ALTQTY_IN));
        }
    }
}
