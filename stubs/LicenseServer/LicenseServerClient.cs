// Stand-in for the vendor's licence server, which can't be had here. It answers every request
// with a refusal: no licence is granted, whatever is asked.
using System;
using System.Threading.Tasks;

namespace LicenseServer
{
    public class LicenseReply
    {
        public bool Granted { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string Message { get; set; }
    }

    public static class LicenseServerClient
    {
        public static Task<LicenseReply> RequestLicenseAsync(string appName, string company)
        {
            return Task.FromResult(new LicenseReply
            {
                Granted = false,
                Message = "The licence server refused the request: no licence is registered for " + appName + " at " + company + "."
            });
        }

        /// <summary>
        /// The published column format (a JSON array of ReportColumnFormat rows) of a report; the
        /// request is refused like every other, so the task fails with the server's message.
        /// </summary>
        public static Task<string> RequestReportFormatAsync(string appName, string reportName)
        {
            return Task.FromException<string>(new InvalidOperationException("The update server refused the request: no format of '" + reportName + "' is published for " + appName + "."));
        }
    }
}
