/*
 * Checks two user-settings rules: UserDataAccess.Flatten turns a MenuRight tree into a flat list
 * of rows, and assigning UserProfiles.divisions rebuilds userDivision as one comma-joined string.
 */
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using System.Linq;
using Xunit;

namespace POS.Tests
{
    /// <summary>The user settings' rules: the rights saved from the menu tree and the user's divisions.</summary>
    public class UserRightsTests
    {
        [Fact]
        public void SavedRightsHoldEveryNodeOfTheTreeEachBeforeItsChildren()
        {
            var masters = new MenuRight { MID = "Masters" };
            masters.Children.Add(new MenuRight { MID = "Product Master" });
            var rows = UserDataAccess.Flatten(new[] { masters, new MenuRight { MID = "Reports" } });
            // Pre-order, depth first: a parent, then its children, then the next root.
            Assert.Equal(new[] { "Masters", "Product Master", "Reports" }, rows.Select(x => x.MID));
        }

        [Fact]
        public void SettingDivisionsKeepsTheDefaultDivisionFirst()
        {
            var user = new UserProfiles { userDivision = "BRN" };
            user.divisions = new[] { "MMX", "BRN" };
            // BRN, already the user's division, moves ahead of MMX though the array lists it
            // second.
            Assert.Equal("BRN,MMX", user.userDivision);
        }
    }
}
