using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Reflection;
using Xunit;

namespace POS.Tests
{
    /// <summary>The rules of the master screens that run without WPF or a database.</summary>
    public class MasterScreenRuleTests
    {
        /// <summary>
        /// A product is saved with the values of its MENUITEM columns only: PARENT is the group's
        /// code, not the tree node Parent that Dapper would also match to @PARENT.
        /// </summary>
        [Fact]
        public void ProductIsSavedWithItsColumnValuesOnly()
        {
            var product = new Product { MCODE = "M12", PARENT = "G3", Parent = new Product { MCODE = "G3" }, PAC = "DI4", DIVISIONS = "A,B" };
            var p = (DynamicParameters)typeof(ProductSaveAndUpdate).GetMethod("ItemParams", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { product });
            var columns = (string[])typeof(ProductSaveAndUpdate).GetField("ItemColumns", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(columns, p.ParameterNames);
            Assert.Equal("G3", p.Get<string>("PARENT"));
            Assert.Equal("DI4", p.Get<string>("PAC"));
            Assert.Equal("A,B", p.Get<string>("DIVISIONS"));
        }

        /// <summary>An account made where no Active box is shown is saved active, so the account lists offer it.</summary>
        [Fact]
        public void NewAccountIsActive()
        {
            var p = (DynamicParameters)typeof(AccountSaveAndUpdate).GetMethod("Params", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new Account { ACNAME = "Ram Traders" } });
            Assert.Equal((byte)1, p.Get<byte>("ISACTIVE"));
        }

        /// <summary>A unit added on its own (Product Master's "+" writes it to UNITS) is in the unit list.</summary>
        [Fact]
        public void UnitListReadsTheUnitsAddedOnTheirOwn()
        {
            var sql = (string)typeof(StaticCollection).GetField("UnitNames", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            Assert.Contains("SELECT UNITNAME FROM UNITS", sql);
        }
    }
}
