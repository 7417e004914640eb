using System;

namespace ImsPosLibraryCore.Models
{
    /// <summary>A retail price an item is also sold at, until its expiry date.</summary>
    public class MultipleRetailPrice
    {
        public string MCODE { get; set; }
        public decimal RATE { get; set; }
        public DateTime? EXPDATE { get; set; }
    }
}
