namespace ImsPosLibraryCore.Models
{
    /// <summary>A credit rule of the party master, named by its description (e.g. "ExceedCreditLimit").</summary>
    public class Creditlist
    {
        public string DESCRIPTION { get; set; }
    }
}
