namespace ImsPosLibraryCore.Models
{
    /// <summary>A kind of product: a PTYPE code that products carry (below 10 for stock items).</summary>
    public class ProductType
    {
        public int PTYPEID { get; set; }
    }
}
