using ImsPosLibraryCore.Models;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// A report drill opens its target through the register of screens
    /// (ContextMenuRepository.GenerateReportUI takes the entry whose REPORTNAME is the drill's
    /// report, GenerateVoucher the entry "Bill Preview" for a sales bill); a target without an
    /// entry ends the program with "DialogBox Not Found".
    /// </summary>
    public class ReportDrillTests : FormMenu
    {
        [Fact]
        public void DrillTargetsAreRegisteredScreens()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "Menu.json")))
                dir = dir.Parent;
            var menu = ReadMenuFile<FormMenu>(Path.Combine(dir.FullName, "src", "Menu.json"));

            foreach (var report in new[] { "Party Ledger", "Stock Ledger", "Debtors Report", "Creditors Report" })
                Assert.False(string.IsNullOrEmpty(menu.FirstOrDefault(x => x.REPORTNAME == report)?.FORMPATH), report);
            Assert.Equal("POS.UserInterfaces.Reports.BillPreview, POS", menu.Single(x => x.MENUNAME == "Bill Preview").FORMPATH);
        }
    }
}
