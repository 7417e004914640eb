using ImsPosLibraryCore.Helper;
using LicenseServer;
using System;
using System.Threading.Tasks;

namespace ImsPosLibrary.Helpers
{
    /// <summary>
    /// The licence check. The program holds only the licence that the licence server granted in
    /// this run; until the server grants one, the licence counts as expired.
    /// </summary>
    public static class UpdateModule
    {
        /// <summary>Days before expiry from which the login warns.</summary>
        public const int WarningDays = 15;

        private static string AppName;
        private static DateTime? LicenseExpiry;

        /// <summary>Days left when the licence ends within WarningDays, else 0.</summary>
        public static int LicenseWarning { get; private set; }
        public static bool LicenseExpired { get; private set; } = true;
        public static string LicenseMessage { get; private set; } = "No valid software licence was found.";

        public static void CheckAppVersion(string appName, bool debugMode)
        {
            AppName = appName;
            Evaluate();
        }

        /// <summary>Asks the licence server for the current licence.</summary>
        public static async Task GetLicense()
        {
            LicenseReply reply = await LicenseServerClient.RequestLicenseAsync(AppName, GlobalClass.company?.NAME);
            if (reply.Granted)
                LicenseExpiry = reply.ExpiryDate;
            LicenseMessage = reply.Message;
            Evaluate();
        }

        /// <summary>
        /// Downloads the column format (JSON array) published for a report under the given
        /// application name.
        /// </summary>
        public static Task<string> GetReportFormat(string reportName, string appName)
        {
            return LicenseServerClient.RequestReportFormatAsync(appName, reportName);
        }

        private static void Evaluate()
        {
            int daysLeft = LicenseExpiry.HasValue ? (LicenseExpiry.Value.Date - DateTime.Today).Days : -1;
            LicenseExpired = daysLeft < 0;
            LicenseWarning = daysLeft >= 0 && daysLeft <= WarningDays ? daysLeft : 0;
        }
    }
}
