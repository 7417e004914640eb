/*
 * Checks GlobalClass, GParse and TransactionTableResolver with fixed inputs and expected outputs,
 * needing no database or WPF: Bikram Sambat dates, amounts in words, voucher prefixes and tables,
 * lenient parsing and SQL escaping.
 */
using ImsPosLibraryCore.Helper;
using System;
using Xunit;

namespace POS.Tests
{
    public class FoundationTests
    {
        // Bikram Sambat calendar
        [Theory]
        [InlineData("01/01/2000", 1943, 4, 14)]   // the calendar's first day
        [InlineData("01/01/2081", 2024, 4, 13)]   // a year's first day
        [InlineData("30/12/2080", 2024, 4, 12)]   // the last day of a year
        [InlineData("32/02/2080", 2023, 6, 15)]   // the last day of a 32-day month
        [InlineData("03/06/2072", 2015, 9, 20)]   // a known date (the 2015 constitution)
        public void BsAndAdDatesConvertBothWays(string bs, int year, int month, int day)
        {
            // Each case runs both ways: the day/month/year text must give the Gregorian date, and
            // that date must give back the same zero-padded text.
            var ad = new DateTime(year, month, day);
            Assert.Equal(ad, GlobalClass.GetAdDate(bs));
            Assert.Equal(bs, GlobalClass.GetBSDate(ad));
        }

        [Fact]
        public void BsMonthLengthAndYearFirstText()
        {
            // GetNepaliDate returns a month's day count, here 32 for the second month of 2080;
            // GetAdDate also reads year-first text, meeting the same day as "01/01/2081" above.
            Assert.Equal(32, GlobalClass.GetNepaliDate(2080, 2));
            Assert.Equal(new DateTime(2024, 4, 13), GlobalClass.GetAdDate("2081/01/01"));
        }

        [Theory]
        [InlineData("32/01/2080")]   // Baisakh 2080 has 31 days
        [InlineData("01/01/1999")]   // before the calendar
        [InlineData("01/01/2091")]   // after the calendar
        [InlineData("not a date")]
        public void BsTextOutsideTheCalendarIsRejected(string bs)
        {
            // Text that names no day in the calendar, or does not parse, gives null rather than an
            // exception.
            Assert.Null(GlobalClass.GetAdDate(bs));
        }

        [Fact]
        public void AdDateOutsideTheCalendarThrows()
        {
            // The Gregorian side throws instead: 13 April 1943 is the day before the calendar's
            // first day.
            Assert.Throws<ArgumentOutOfRangeException>(() => GlobalClass.GetBSDate(new DateTime(1943, 4, 13)));
            Assert.Throws<ArgumentOutOfRangeException>(() => GlobalClass.GetBSDate(new DateTime(2040, 1, 1)));
        }

        // Amounts in words
        [Theory]
        [InlineData(0, "Rupees Zero Only")]
        [InlineData(15, "Rupees Fifteen Only")]
        [InlineData(123456.50, "Rupees One Lakh Twenty Three Thousand Four Hundred Fifty Six and Fifty Paisa Only")]
        [InlineData(20000000, "Rupees Two Crore Only")]
        [InlineData(-101, "Minus Rupees One Hundred One Only")]
        public void AmountsInWords(double amount, string words)
        {
            // The cast to decimal keeps 123456.50 exact; rupees group into lakhs and crores, paisa
            // follow "and", and negatives get a leading "Minus".
            Assert.Equal(words, GlobalClass.GetNumToWords((decimal)amount));
        }

        // Voucher types and prefixes
        [Theory]
        [InlineData(VoucherTypeEnum.Sales, "TI")]
        [InlineData(VoucherTypeEnum.CreditNote, "CN")]
        [InlineData(VoucherTypeEnum.LocalPurchaseInvoice, "PI")]
        [InlineData(VoucherTypeEnum.BranchTransferOut, "TO")]
        [InlineData(VoucherTypeEnum.JournalVoucherCredit, "JV")]
        public void VoucherTypesHaveTheirPrefix(VoucherTypeEnum type, string prefix)
        {
            Assert.Equal(prefix, GlobalClass.GetVoucherDefaultPrefix(type));
            // GetVoucherType reads lower case, and "TI" maps to SalesInvoiceVoucher, so Sales
            // round-trips only because that type shares its prefix.
            Assert.Equal(prefix, GlobalClass.GetVoucherDefaultPrefix(GlobalClass.GetVoucherType(prefix.ToLower())));
        }

        [Fact]
        public void PrefixesMapToOneTypeAndTables()
        {
            Assert.Equal(VoucherTypeEnum.SalesInvoiceVoucher, GlobalClass.GetVoucherType("TI"));
            Assert.Equal(VoucherTypeEnum.None, GlobalClass.GetVoucherType("XX"));
            Assert.Null(GlobalClass.GetVoucherDefaultPrefix(VoucherTypeEnum.None));
            Assert.Equal("12-A-1", GlobalClass.CreateVchrno("12", "A", "1").Vchrno);
            Assert.Equal("PURPROD", TransactionTableResolver.GetPrimaryProd(VoucherTypeEnum.PurchaseReturn));
            Assert.Equal("TRNMAIN", TransactionTableResolver.GetPrimaryMain(VoucherTypeEnum.SalesReturn));
        }

        // Forgiving parsing
        [Theory]
        [InlineData(null, 0)]
        [InlineData("", 0)]
        [InlineData("15%", 0)]
        [InlineData("abc", 0)]
        [InlineData("12.75", 12.75)]
        public void GParseGivesZeroForBadInput(object value, double expected)
        {
            Assert.Equal((decimal)expected, GParse.ToDecimal(value));
            Assert.Equal(expected, GParse.ToDouble(value));
            // ToInteger truncates, so 12.75 gives 12; "15%" does not parse and gives zero, not 15.
            Assert.Equal((int)expected, GParse.ToInteger(value));
            Assert.Equal(0, GParse.ToInteger(DBNull.Value));
        }

        [Fact]
        public void SqlSafeStringEscapes()
        {
            // With true, brackets, semicolon, dashes and spaces are dropped; without it, a single
            // quote is doubled.
            Assert.Equal("COLOR", GlobalClass.SqlSafeString("CO[LOR]; --", true));
            Assert.Equal("O''Brien", GlobalClass.SqlSafeString("O'Brien"));
        }
    }
}
