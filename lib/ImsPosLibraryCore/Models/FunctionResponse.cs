namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// The answer of a data-layer call: status is "ok" on success, otherwise an error word, and
    /// result carries the value or the message.
    /// </summary>
    public class FunctionResponse
    {
        public string status { get; set; }
        public object result { get; set; }

        /// <summary>The reference (number or id) a call made, e.g. the next customer id.</summary>
        public string RefNo { get; set; }

        /// <summary>The exception a failed call caught, for the caller to report.</summary>
        public System.Exception Ex { get; set; }
    }
}
