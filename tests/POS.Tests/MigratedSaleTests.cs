using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// The migrated sale's head. The item list's cases, the purchase-return row, Delivery
    /// Wise, the credit note's remarks and the Reference List live in the WPF project only.
    /// </summary>
    public class MigratedSaleTests
    {
        /// <summary>
        /// A migrated sale's head names the TRNMAIN columns a voucher save writes (the service
        /// charge in STAXVALUE), VNUM besides, which Bill Preview reads; each value is a member of the row.
        /// </summary>
        [Fact]
        public void AMigratedSaleNamesTheColumnsAVoucherSaveWrites()
        {
            var sql = (string)typeof(DataMigrationDataAccess).GetField("MainInsert", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            var columns = sql.Substring(sql.IndexOf('(') + 1, sql.IndexOf(')') - sql.IndexOf('(') - 1).Split(',').Select(c => c.Trim().ToUpperInvariant());
            var save = new TrnmainSaveAndLoad(new TrnMainBaseModel(VoucherTypeEnum.Sales));
            var row = typeof(TrnmainSaveAndLoad).GetMethod("MainRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(save, null);
            Assert.Empty(columns.Except(row.GetType().GetProperties().Select(p => p.Name.ToUpperInvariant())).Except(new[] { "VNUM" }));
            var members = typeof(MTrnMain).GetProperties().Select(p => p.Name);
            Assert.All(Regex.Matches(sql, @"@(\w+)").Select(m => m.Groups[1].Value), p => Assert.Contains(p, members, StringComparer.OrdinalIgnoreCase));
        }
    }
}
