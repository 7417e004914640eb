using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace POS.Tests
{
    /// <summary>Ledger Summary and Ledger Detail on a database whose REPORTMASTER has no ledger row.</summary>
    public class LedgerReportTests
    {
        /// <summary>
        /// LoadLedger takes the catalogue's entry when REPORTMASTER has no row, so each name it asks for
        /// must be a report of the catalogue. The screen needs WPF and a database, so the code is read.
        /// </summary>
        [Fact]
        public void LedgerReportsFallBackToTheCatalogueUnderTheNamesTheyAskFor()
        {
            var ledger = File.ReadAllText(MenuNameTests.Src("ViewModel/LedgerAccount.cs"));
            var load = Regex.Match(ledger, @"private void LoadLedger\(.*?new ReportSelectionViewModel\(rptM", RegexOptions.Singleline).Value;
            Assert.Matches(new Regex(@"if \(rptM == null\).*?rptM = ReportMasters\.ReportMasterDataList\.First\(x => x\.REPORTNAME == ReportName\)", RegexOptions.Singleline), load);

            var names = Regex.Match(load, @"string ReportName = .*? \? ""([^""]+)"" : ""([^""]+)"";").Groups.Values.Skip(1).Select(g => g.Value).ToList();
            var catalogue = File.ReadAllText(MenuNameTests.Src("ViewModel/ReportMasters.cs"));
            Assert.Equal(2, names.Count);
            Assert.All(names, name =>
            {
                var constant = Regex.Match(catalogue, @"public const string (\w+) = """ + name + @""";").Groups[1].Value;
                Assert.Contains("GetReport(" + constant + ",", catalogue);
            });
        }
    }
}
