/*
 * Tests three helpers that need no WPF or database: TempVouchers, which keeps an open bill's items
 * and held bills as files; ItemExcelModelEqualityComparer, which decides when two item-sheet rows
 * name the same item; and ProductTreeModel's search and path. Each TempVouchers test works under a
 * fresh name from NewName, so tests never read each other's files. The LocalSettings class at the
 * end supplies the folder and the error handler that TempVouchers uses.
 */
using ImsPosLibraryCore.Models;
using POS.Library;
using POS.Library.Helpers;
using POS.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using Xunit;

namespace POS.Tests
{
    public class TempVoucherAndItemTreeTests
    {
        // TempVouchers: the open bill's items and the held bills, kept as files (quantities are
        // typed through AltQtyStr, as the bill screens do)
        [Fact]
        public void SavedItemsComeBackInTheOrderSaved()
        {
            // A fresh name gives this test its own file, so nothing left by other tests or runs
            // shows up in the items read back.
            string vname = NewName();
            TempVouchers.SaveTempVoucher(new TrnProd { MCODE = "M1", AltQtyStr = "2" }, vname);
            TempVouchers.SaveTempVoucher(new TrnProd { MCODE = "M2", AltQtyStr = "5" }, vname);

            var items = TempVouchers.GetTempVouchers(vname).ToList();

            // The items come back in the order of the two saves, M1 and then M2.
            Assert.Equal(new[] { "M1", "M2" }, items.Select(x => x.MCODE));
            // The quantities typed as the strings "2" and "5" come back as the decimals 2 and 5.
            Assert.Equal(new[] { 2m, 5m }, items.Select(x => x.Quantity));
            // Deletes the file so the shared temporary folder does not keep it after the run.
            TempVouchers.DeleteTempVouchers(vname);
        }

        [Fact]
        public void ABillWithNoSavedItemsHasNone()
        {
            // A name that was never saved to gives an empty sequence rather than null or an
            // exception.
            Assert.Empty(TempVouchers.GetTempVouchers(NewName()));
        }

        [Fact]
        public void AHeldBillIsReadBackAndItsOpenItemsAreCleared()
        {
            string vname = NewName();
            TempVouchers.SaveTempVoucher(new TrnProd { MCODE = "M1", AltQtyStr = "1" }, vname);
            var bill = new TrnMainBaseModel { VCHRNO = "SI1", TRNAC = "AC1" };
            bill.ProdList.Add(new TrnProd { MCODE = "M1", AltQtyStr = "3" });

            // The bill is held under the open bill's name and the reference "T1", and is read back
            // below under vname + "-T1".
            Assert.True(TempVouchers.HoldBill(vname, "T1", bill));

            var held = TempVouchers.GetParkedVoucher(vname + "-T1");
            Assert.Equal("SI1", held.VCHRNO);
            Assert.Equal("AC1", held.TRNAC);
            // The held quantity is 3, from the bill's ProdList, not 1 from the open items, so the
            // held file keeps the bill that was passed in.
            Assert.Equal(3m, held.ProdList.Single().Quantity);
            // Holding clears the open items that were saved under vname.
            Assert.Empty(TempVouchers.GetTempVouchers(vname));
            TempVouchers.DeleteTempVouchers(vname + "-T1");
        }

        [Fact]
        public void HoldingUnderAReferenceAlreadyHeldKeepsOnlyTheNewBill()
        {
            string vname = NewName();
            TempVouchers.HoldBill(vname, "T1", new TrnMainBaseModel { VCHRNO = "SI1" });

            // A second hold under the same reference still reports success.
            Assert.True(TempVouchers.HoldBill(vname, "T1", new TrnMainBaseModel { VCHRNO = "SI2" }));

            Assert.Equal("SI2", TempVouchers.GetParkedVoucher(vname + "-T1").VCHRNO);
            TempVouchers.DeleteTempVouchers(vname + "-T1");
        }

        private static string NewName()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return "HeldBill-" + Guid.NewGuid().ToString("N");
        }

        // ItemExcelModelEqualityComparer: rows of an item sheet that name the same item
        [Fact]
        public void RowsDifferingOnlyInCaseAndSpacesAreTheSameItem()
        {
            var a = new ExcelFormatModel { MainGroup = "Food", MainCategory = "Rice", ItemCode = "R1", ItemDescription = "Basmati" };
            var b = new ExcelFormatModel { MainGroup = " FOOD", MainCategory = "rice ", ItemCode = "r1", ItemDescription = "BASMATI" };

            Assert.True(ItemExcelModelEqualityComparer.Instance.Equals(a, b));
            // Distinct also uses the comparer's GetHashCode, so a single survivor shows that the
            // hash ignores case and spaces as well.
            Assert.Single(new[] { a, b }.Distinct(ItemExcelModelEqualityComparer.Instance));
        }

        [Fact]
        public void RowsDifferingInAnyNamingFieldAreDifferentItems()
        {
            var a = new ExcelFormatModel { MainGroup = "Food", SubCategory = "Long", ItemCode = "R1" };
            var b = new ExcelFormatModel { MainGroup = "Food", SubCategory = "Short", ItemCode = "R1" };

            Assert.False(ItemExcelModelEqualityComparer.Instance.Equals(a, b));
        }

        [Fact]
        public void AFieldEmptyOnOneRowOnlyMakesDifferentItems()
        {
            var a = new ExcelFormatModel { ItemCode = "R1" };
            var b = new ExcelFormatModel { MainGroup = "Food", ItemCode = "R1" };

            // A field left null on one row and set on the other makes the rows differ.
            Assert.False(ItemExcelModelEqualityComparer.Instance.Equals(a, b));
        }

        [Fact]
        public void AFieldEmptyOnBothRowsIsNotCompared()
        {
            var a = new ExcelFormatModel { ItemCode = "R1" };
            var b = new ExcelFormatModel { ItemCode = "R1" };

            Assert.True(ItemExcelModelEqualityComparer.Instance.Equals(a, b));
        }

        // ProductTreeModel: the product tree's search and paths
        [Fact]
        public void AMatchMarksAndExpandsItsAncestorsOnly()
        {
            var root = Node("Food");
            var rice = Node("Rice", root);
            var basmati = Node("Basmati Rice", rice);
            var oil = Node("Oil", root);

            // The search starts at the root with an empty stack of ancestors. The match on
            // "Basmati Rice" marks and expands Rice and Food above it, while its sibling Oil stays
            // unmarked.
            root.ApplyCriteria("basmati", new Stack<ImsPosLibraryCore.Helper.ITreeNode>());

            Assert.True(basmati.IsMatch);
            Assert.True(rice.IsMatch && rice.IsExpanded);
            Assert.True(root.IsMatch && root.IsExpanded);
            Assert.False(oil.IsMatch);
        }

        [Fact]
        public void ASearchMatchBelowTheRootShowsThroughEveryAncestor()
        {
            var root = Node("Food");
            var rice = Node("Rice", root);
            var basmati = Node("Basmati", rice);

            root.Search("basmati");

            Assert.True(basmati.IsMatch);
            Assert.True(rice.IsMatch && rice.IsExpanded);
            Assert.True(root.IsMatch && root.IsExpanded);
        }

        [Fact]
        public void APathJoinsTheNamesFromTheTopProduct()
        {
            // The top node is a plain Product whose PATH starts the path, and each tree node below
            // it adds its DESCA after a backslash: Food, then Food\Rice, then Food\Rice\Basmati.
            var top = new Product { PATH = "Food" };
            var rice = new ProductTreeModel { DESCA = "Rice", Parent = top };
            var basmati = new ProductTreeModel { DESCA = "Basmati", Parent = rice };

            Assert.Equal("Food\\Rice\\Basmati", basmati.GetPath);
        }

        private static ProductTreeModel Node(string name, ProductTreeModel parent = null)
        {
            var node = new ProductTreeModel { DESCA = name, Parent = parent };
            // Sets both links, Parent on the child and the child in its parent's Children, so a
            // search from the root can reach it.
            parent?.Children.Add(node);
            return node;
        }
    }
}

namespace POS.Library
{
    /// <summary>
    /// The two members of the program's LocalSettings (a WPF class) that TempVouchers uses: the
    /// folder of the bill files, here a temporary one, and the error handler, here rethrowing.
    /// </summary>
    public static class LocalSettings
    {
        /// <summary>
        /// CreateDirectory also returns a folder that already exists, so every run shares this one
        /// folder under the system temp path.
        /// </summary>
        public static string AppDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "POS.Tests.TempVouchers")).FullName;

        public static void ProcessError(Exception ex, string Caption)
        {
            // Rethrows with the original stack trace, so a failure inside TempVouchers fails the
            // test at its real source.
            ExceptionDispatchInfo.Capture(ex).Throw();
        }
    }
}
