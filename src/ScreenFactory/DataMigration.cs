using ImsPosLibraryCore.Helper;
using POS.ViewModel;

namespace POS.ScreenFactory
{
    /// <summary>Data migration: the migration screen over its view model; migrated bills are sales vouchers.</summary>
    public class DataMigration : POS.UserInterfaces.DataMigration
    {
        public DataMigration() : this("") { }

        /// <summary>Opens the screen on the voucher series with this prefix (empty for the default series).</summary>
        public DataMigration(string prefix)
        {
            var vm = new DataMigrationViewModel(VoucherTypeEnum.Sales);
            if (!string.IsNullOrEmpty(prefix)) vm.Voucherprefix = prefix;
            DataContext = vm;
        }
    }
}
