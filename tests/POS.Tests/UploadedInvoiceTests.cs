/*
 * Runs TransactionValidator.ValidateTransaction on a small invoice built by Validate and checks
 * which invoices pass and which throw. Each test changes one thing from the passing case: the
 * date, the presence of lines, or a line's quantity.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.ObjectModel;
using Xunit;

namespace POS.Tests
{
    /// <summary>The checks an uploaded invoice passes before it is saved (TransactionValidator).</summary>
    public class UploadedInvoiceTests
    {
        /// <summary>
        /// The refused test is dated the day after EndDate; the passing one falls between BeginDate
        /// and EndDate.
        /// </summary>
        private static readonly FiscalYear Year = new FiscalYear { PhiscalID = "80/81", BeginDate = new DateTime(2023, 7, 17), EndDate = new DateTime(2024, 7, 15) };

        private static void Validate(DateTime date, params TrnProd[] lines)
        {
            var trnMain = new TrnMainBaseModel { VCHRNO = "TI1-MMX-80/81", TRNDATE = date, ProdList = new ObservableCollection<TrnProd>(lines) };
            // The validator refuses by throwing, so a passing test is one that returns without an
            // exception.
            new TransactionValidator(trnMain, new ConnectingUser { userProfile = new UserProfile { PhiscalYearInfo = Year } }).ValidateTransaction();
        }

        [Fact]
        public void InvoiceWithItemsInTheFiscalYearPasses()
        {
            Validate(new DateTime(2024, 1, 10), new TrnProd { SNO = 1, MCODE = "M1", Quantity = 2 });
        }

        [Fact]
        public void InvoiceWithoutItemsIsRefused()
        {
            // Assert.Throws requires exactly Exception, not a subclass, so a change to a more
            // specific exception type fails these tests.
            Assert.Throws<Exception>(() => Validate(new DateTime(2024, 1, 10)));
        }

        [Fact]
        public void LineWithoutQuantityIsRefused()
        {
            Assert.Throws<Exception>(() => Validate(new DateTime(2024, 1, 10), new TrnProd { SNO = 1, MCODE = "M1" }));
        }

        [Fact]
        public void InvoiceDatedOutsideTheFiscalYearIsRefused()
        {
            Assert.Throws<Exception>(() => Validate(new DateTime(2024, 7, 16), new TrnProd { SNO = 1, MCODE = "M1", Quantity = 2 }));
        }
    }
}
