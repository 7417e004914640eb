using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>The rules of the account screens that run without WPF or a database.</summary>
    public class AccountScreenRuleTests
    {
        /// <summary>
        /// Ledger Account and Party Master copy a saved or pasted account into its tree node.
        /// Account hides ISACTIVE and Parent of its bases; the copy takes the most derived of each name.
        /// </summary>
        [Fact]
        public void SavedAccountIsCopiedIntoItsTreeNode()
        {
            var group = new Account { ACID = "AT12", TYPE = "G" };
            var saved = new Account { ACID = "AT15", ACNAME = "Cash in Hand", ISACTIVE = 0, Parent = group };
            var node = new Account { ACID = "AT15", ACNAME = "Cash" };
            Assert.Same(node, GlobalClass.CopyPropertyValues(saved, node));
            Assert.Equal("Cash in Hand", node.ACNAME);
            Assert.Equal((byte)0, node.ISACTIVE);
            Assert.Same(group, node.Parent);
        }
    }
}
