/*
 * Holds a warehouse row as plain auto-properties with no change notices, unlike the voucher
 * models; ISDEFAULT is a bool, while ISDELWARE and ISVIRTUAL are bytes.
 */
namespace ImsPosLibraryCore.Models
{
    /// <summary>A row of RMD_WAREHOUSE: a store of a division.</summary>
    public class TWarehouse
    {
        public string NAME { get; set; }
        public string DIVISION { get; set; }
        public bool ISDEFAULT { get; set; }
        public byte ISDELWARE { get; set; }
        public byte ISVIRTUAL { get; set; }
        public string VIRTUAL_PARENT { get; set; }
        public string ADDRESS { get; set; }
        public string PHONE { get; set; }
        public string REMARKS { get; set; }
    }
}
