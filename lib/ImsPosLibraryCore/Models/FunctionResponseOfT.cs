namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// The typed answer of a data-layer call: status is "ok" on success, otherwise an error word;
    /// result carries the value (or a short error word) and Message the detail of a failure.
    /// </summary>
    public class FunctionResponse<T>
    {
        public string status { get; set; }
        public T result { get; set; }
        public string Message { get; set; }
    }
}
