/*
 * Checks the ButtonAction enum and its Mode extension, which folds each action name onto a screen
 * mode such as Init, New, Edit or View. It also checks TrnProd's string setters, which fill an
 * entry line's stock quantities and amount from what is typed.
 */
using System;
using System.Linq;
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>Voucher entry: the screens' modes and the entry line's quantities.</summary>
    public class VoucherEntryModeTests
    {
        [Fact]
        public void EachModeNameIsAValueOfItsOwnThatPrintsAsItself()
        {
            string[] names = Enum.GetNames(typeof(ButtonAction));
            // Distinct values equal the name count, so no two names share a value; a shared value
            // would let ToString print the other name.
            Assert.Equal(names.Length, Enum.GetValues(typeof(ButtonAction)).Cast<int>().Distinct().Count());
            Assert.All(names, n => Assert.Equal(n, Enum.Parse<ButtonAction>(n).ToString()));
            Assert.NotEqual(ButtonAction.Init, ButtonAction.Undo);
            Assert.Equal("New", ButtonAction.New.ToString());
            // Init must be the enum's zero value, so an unset ButtonAction field starts in Init.
            Assert.Equal(ButtonAction.Init, default(ButtonAction));
        }

        [Theory]
        [InlineData(ButtonAction.Init, ButtonAction.Init)]
        [InlineData(ButtonAction.View, ButtonAction.View)]
        [InlineData(ButtonAction.Undo, ButtonAction.Init)]
        [InlineData(ButtonAction.SuccessfullySaveOrUpdate, ButtonAction.Init)]
        [InlineData(ButtonAction.NEW, ButtonAction.New)]
        [InlineData(ButtonAction.CounterToView, ButtonAction.New)]
        [InlineData(ButtonAction.EDIT, ButtonAction.Edit)]
        [InlineData(ButtonAction.LineRemoved, ButtonAction.Edit)]
        [InlineData(ButtonAction.Load, ButtonAction.View)]
        [InlineData(ButtonAction.Delete, ButtonAction.View)]
        public void EachNamePutsTheScreenInItsMode(ButtonAction name, ButtonAction mode)
        {
            Assert.Equal(mode, name.Mode());
        }

        [Fact]
        public void OutgoingQuantityTypedOnTheLineSetsItsStockQuantitiesAndAmount()
        {
            // Typing AltQty 3 gives RealQty 3 × 12 = 36, RATE 120 ÷ 12 = 10, AMOUNT 36 × 10 = 360,
            // while the incoming ALTQTY_IN stays 0.
            var line = new TrnProd { CONFACTOR = 12, ALTRATESTR = "120" };
            line.AltQtyStr = "3";
            Assert.Equal(3m, line.AltQty);
            Assert.Equal(36m, line.RealQty);
            Assert.Equal(36m, line.Quantity);
            Assert.Equal(0m, line.ALTQTY_IN);
            Assert.Equal(10m, line.RATE);
            Assert.Equal(360m, line.AMOUNT);
        }

        [Fact]
        public void IncomingQuantityTypedBeforeTheRateSetsItsStockQuantitiesAndAmount()
        {
            // Static settings: VAT 13% and service charge off, so NETAMOUNT is AMOUNT plus VAT
            // alone.
            GlobalSetting.VATRate = 0.13m;
            GlobalSetting.GblEnableServiceCharge = 0;
            var line = new TrnProd { ISVAT = 1 };
            line.ALTQTY_INSTR = "2";
            line.ALTRATESTR = "50";
            Assert.Equal(2m, line.ALTQTY_IN);
            Assert.Equal(2m, line.REALQTY_IN);
            Assert.Equal(2m, line.Quantity);
            Assert.Equal(0m, line.RealQty);
            Assert.Equal(100m, line.AMOUNT);
            // With no CONFACTOR set the stock quantity equals the typed 2; the rate typed
            // afterwards still gives AMOUNT 2 × 50 = 100 and, with ISVAT 1, NETAMOUNT 100 + 13 =
            // 113.
            Assert.Equal(113m, line.NETAMOUNT);
        }
    }
}
