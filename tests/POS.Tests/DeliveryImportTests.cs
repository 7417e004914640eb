using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace POS.Tests
{
    /// <summary>The order-wise and delivery-wise imports of the delivery screens.</summary>
    public class DeliveryImportTests
    {
        /// <summary>
        /// The party-wise item list lists nothing for a type its switch has no case for, so each type a
        /// screen hands it (Delivery In's and Delivery's orders, Delivery Return's deliveries, the bill's
        /// and the purchase invoice's) has one. The list needs WPF and a database, so its code is read.
        /// </summary>
        [Fact]
        public void EachTypeTheScreensHandThePartyWiseListHasItsCase()
        {
            var list = File.ReadAllText(MenuNameTests.Src("Controls/PartyWiseItemList/PartyWiseItemListViewModel.cs"));
            var body = Regex.Match(list, @"public bool checkPartyWiseItemList\(.*?switch \(VOUCHAR\)(.*?)OrderedReferenceList = ", RegexOptions.Singleline).Groups[1].Value;
            var cases = Regex.Matches(body, @"case VoucherTypeEnum\.(\w+):").Select(m => m.Groups[1].Value).ToList();

            var passed = Directory.EnumerateFiles(MenuNameTests.Src("ViewModel"), "*.cs")
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"new (?:[\w.]+\.)?PartyWiseItemListViewModel\(\w+\.(\w+)")
                    .Select(m => (File: Path.GetFileName(f), Type: m.Groups[1].Value)))
                .ToList();

            Assert.Equal(2, passed.Count(p => p.File == "DeliveryInViewModel.cs"));
            Assert.Single(passed, p => p.File == "DeliveryReturnViewModel.cs");
            Assert.All(passed, p => Assert.Contains(p.Type, cases));
        }
    }
}
