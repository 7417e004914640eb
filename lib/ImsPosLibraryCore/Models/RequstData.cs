namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A save request handed to a data-access class: the record, whether it is new ("add") or
    /// changed ("edit"), and the user and session it comes from (for the activity log).
    /// </summary>
    public class RequstData<T>
    {
        public string mode { get; set; }
        public string requestUser { get; set; }
        public string requestSession { get; set; }
        public T data { get; set; }
    }
}
