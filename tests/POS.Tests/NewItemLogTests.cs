using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// Product Master's brand and model, New Item Log and tree menu run only in the WPF
    /// view models; what runs here is the product row's creation date, by which the log lists an item.
    /// </summary>
    public class NewItemLogTests
    {
        private static (string sql, DynamicParameters values) ItemRow(Product product, bool isNew)
        {
            return ((string, DynamicParameters))typeof(ProductSaveAndUpdate).GetMethod("ItemRow", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { product, isNew });
        }

        /// <summary>A new item's insert records today in CRDATE, and passes a value for each of its @names.</summary>
        [Fact]
        public void NewItemIsSavedWithTodayAsItsCreationDate()
        {
            var (sql, values) = ItemRow(new Product { MCODE = "M12", DESCA = "Rice", TYPE = "A" }, true);
            Assert.Contains(", CRDATE) VALUES", sql);
            Assert.Equal(Regex.Matches(sql, @"@(\w+)").Select(m => m.Groups[1].Value), values.ParameterNames);
            Assert.Equal(DateTime.Today, values.Get<DateTime>("CRDATE"));
        }

        /// <summary>An update leaves the item's CRDATE as it is (a loaded item may have none).</summary>
        [Fact]
        public void UpdateKeepsTheCreationDate()
        {
            var (sql, values) = ItemRow(new Product { MCODE = "M12", DESCA = "Rice", TYPE = "A" }, false);
            Assert.DoesNotContain("CRDATE", sql);
            Assert.DoesNotContain("CRDATE", values.ParameterNames);
        }
    }
}
