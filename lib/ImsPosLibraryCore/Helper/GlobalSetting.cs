using Dapper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The company's settings: the one row of the Setting table, whose columns the Setting Master
    /// screen edits (flags stored as 1/0). Each property holds the column of the same name; Load
    /// reads them. Flags and modes are ints as stored; rates are fractions (VATRate 0.13 for 13%).
    /// </summary>
    public static class GlobalSetting
    {
        // Rates and limits
        public static decimal VATRate { get; set; }
        public static decimal ServiceTaxRate { get; set; }
        public static decimal InterestRate { get; set; }
        public static decimal AmountValidationLimit { get; set; }

        /// <summary>The factor that adds VAT to a price: 1.13 for a VATRate of 0.13.</summary>
        public static decimal VatConRate
        {
            get { return 1 + VATRate; }
        }

        // Accounts (ACID) and paths
        public static string VATAc { get; set; }
        public static string CashAc { get; set; }
        public static string DiscountAc { get; set; }
        public static string InterestAc { get; set; }
        public static string PurchaseAc { get; set; }
        public static string SalesReturnAc { get; set; }
        public static string BranchTransferInAc { get; set; }
        public static string OpeningDiffAc { get; set; }
        public static string AccountForBalancingOpeningBalance { get; set; }
        public static string ItemImportDefaultSupGroup { get; set; }
        public static string xmlInvoicePath { get; set; }
        public static string ServerIpAddress { get; set; }
        /// <summary>The shared secret (base32) of the one-time passwords that guard the settings.</summary>
        public static string OtpSecret { get; set; }

        // On/off switches
        public static bool EnableDashboard { get; set; }
        public static bool EnableMultiRefInAVchr { get; set; }

        // Flags and modes (0 = off unless noted by the screens that read them)
        public static int EnableBatch { get; set; }
        public static int BatchMode { get; set; }
        public static int EnableBatchType { get; set; }
        public static int EnableBatchWisePrice { get; set; }
        public static int EnableItemWiseBatch { get; set; }
        public static int EnableNonTaxableSales { get; set; }
        public static int OnlyWholesaleRateInBackend { get; set; }
        public static int EnableWholesaleRate { get; set; }
        public static int GblEnableServiceCharge { get; set; }
        public static int GblEnableMixedTenderMode { get; set; }
        public static int GblEnableBarcodeDetails { get; set; }
        public static int GblBarcodeWisePrice { get; set; }
        public static int GblCheckStockOnSales { get; set; }
        public static int GblManualCode { get; set; }
        public static int GblMultiBrandModel { get; set; }
        public static int GblShowSubledger { get; set; }
        public static int GblShowPurchaseTypeAccount { get; set; }
        public static int GblShowCostCenter { get; set; }
        public static int GblTerminalWiseSalesAc { get; set; }
        public static int GblTerminalWiseItemMapping { get; set; }
        public static int EnableAcBaseBranchTransfer { get; set; }
        public static int EnableAcBaseDelivery { get; set; }
        public static int EnableTransitWareHouseInBranchTransfer { get; set; }
        public static int AutoStockAdjustBranchTransferInVariance { get; set; }
        public static int UpdateRateInBTransferIn { get; set; }
        public static int BTransferByCRate { get; set; }
        public static int PIWiseBTransferOut { get; set; }
        public static int BackendOnlineBilling { get; set; }
        public static int ENABLEOFFLINESALE { get; set; }
        public static int ENABLEMULTICURRENCY { get; set; }
        public static int ENABLESOPOSTING { get; set; }
        public static int ENABLEDOCUMENTMANAGEMENT { get; set; }
        public static int AutoUpdateSRateInPurchaseAsRecRate { get; set; }
        public static int SyncLoyalty { get; set; }
        /// <summary>Where members are registered when SyncLoyalty is 1 (the loyalty/CRM server).</summary>
        public static string LoyaltyServerUrl { get; set; }
        public static int EnableECS { get; set; }
        public static int SalesBillFlow { get; set; }
        public static int PurchaseInvoiceFlow { get; set; }
        public static int HASVEHICLESALE { get; set; }
        public static int VehicleDeliveryEnable { get; set; }
        public static int EnableShippingAndLogistics { get; set; }
        public static int EnableContractPrice { get; set; }
        public static int DonotListServiceItemInPurchase { get; set; }
        public static int DiscountAmtIncVat { get; set; }
        public static bool AltRateByDiscount { get; set; }
        public static int EnableVoucherSeries { get; set; }
        public static int EnableRateChangeInPODelProcessing { get; set; }
        public static int EnablePackagingDetail { get; set; }
        public static int CentralizedDbMode { get; set; }
        public static int SellingPriceInPurchase { get; set; }
        public static int EnableThirdCopyInTi { get; set; }
        public static int EnableSuffix { get; set; }
        public static int EnableRoundoff { get; set; }
        public static int EnableMultipleAddSameItem { get; set; }
        public static int EnableCompulsoryDayEnd { get; set; }
        public static int EnableCanteenKotBilling { get; set; }
        public static int CompulsorySalesManTag { get; set; }

        /// <summary>
        /// Reads the Setting row of the logged-in database into the properties. A property whose
        /// column is missing or NULL keeps its value; a VATRate stored as a percent (13) is taken
        /// as the fraction (0.13).
        /// </summary>
        public static void Load()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                var row = (IDictionary<string, object>)conn.QueryFirstOrDefault("SELECT TOP 1 * FROM Setting");
                if (row == null)
                    throw new InvalidOperationException("The Setting table has no row.");
                Apply(row);
            }
        }

        /// <summary>Sets each property from the column of the same name (case ignored); bit columns count as 1/0.</summary>
        private static void Apply(IDictionary<string, object> row)
        {
            var columns = row.Where(c => c.Value != null && !(c.Value is DBNull))
                .GroupBy(c => c.Key, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First().Value is bool b ? (b ? 1 : 0) : g.First().Value, StringComparer.OrdinalIgnoreCase);
            foreach (var p in typeof(GlobalSetting).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.CanWrite))
            {
                if (!columns.TryGetValue(p.Name, out var value))
                    continue;
                if (p.PropertyType == typeof(int))
                    p.SetValue(null, GParse.ToInteger(value));
                else if (p.PropertyType == typeof(decimal))
                    p.SetValue(null, GParse.ToDecimal(value));
                else if (p.PropertyType == typeof(bool))
                    p.SetValue(null, GParse.ToInteger(value) != 0);
                else
                    p.SetValue(null, value.ToString());
            }
            if (VATRate > 1)
                VATRate /= 100;
        }

        /// <summary>The COMPANY row of a database, for the headers of printed bills.</summary>
        public static Company GetCompany(string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                return conn.QueryFirstOrDefault<Company>("SELECT TOP 1 * FROM COMPANY");
            }
        }
    }
}
