using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using System.Reflection;
using Xunit;

namespace POS.Tests
{
    /// <summary>The save and load rules of the masters and settings screens.</summary>
    public class MasterSaveLoadTests
    {
        /// <summary>
        /// The values an account is saved with (AccountSaveAndUpdate.Params): Account's own
        /// ISACTIVE rather than the one it hides, PTYPE from PType, PARENT from the column rather
        /// than the tree node.
        /// </summary>
        [Fact]
        public void AccountIsSavedWithItsOwnValues()
        {
            var account = new Account { ACID = "PA12", ACNAME = "Ram Traders", PARENT = "PA", ISACTIVE = 1, PType = "C", CRLIMIT = 5000 };
            var p = (DynamicParameters)typeof(AccountSaveAndUpdate).GetMethod("Params", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { account });
            Assert.Equal((byte)1, p.Get<byte>("ISACTIVE"));
            Assert.Equal("C", p.Get<string>("PTYPE"));
            Assert.Equal("PA", p.Get<string>("PARENT"));
            Assert.Equal(5000m, p.Get<decimal>("CRLIMIT"));
        }
    }
}
