using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Helper;
using Xunit;

namespace POS.Tests
{
    /// <summary>The sales and purchase order screens' save and load.</summary>
    public class OrderSaveLoadTests
    {
        /// <summary>
        /// An order is saved to the tables its screen lists and loads it from and the sales bill's
        /// Order Wise and the purchase invoice's Purchase Order Wise read (RMD_ORDERMAIN and
        /// RMD_ORDERPROD), and loads back as its own type.
        /// </summary>
        [Theory]
        [InlineData(VoucherTypeEnum.SalesOrder, "SO")]
        [InlineData(VoucherTypeEnum.PurchaseOrder, "PO")]
        public void OrderIsSavedWhereItsReadersLook(VoucherTypeEnum type, string prefix)
        {
            Assert.Equal(prefix, GlobalClass.GetVoucherDefaultPrefix(type));
            Assert.Equal("RMD_ORDERMAIN", TransactionTableResolver.GetPrimaryMain(type));
            Assert.Equal("RMD_ORDERPROD", TransactionTableResolver.GetPrimaryProd(type));
            Assert.Equal(type, TrnmainSaveAndLoad.LoadedType(type, prefix));
        }
    }
}
