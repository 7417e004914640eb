/*
 * Holds BCODE, SRATE, UNIT, SIZE and COLOR as plain auto-properties, and none of them raises a
 * change notification.
 */
using ImsPosLibraryCore.Helper;

namespace POS.Models
{
    class BarcodeModel : BaseModel
    {
        public string BCODE { get; set; }
        public decimal SRATE { get; set; }
        public string UNIT { get; set; }
        public string SIZE { get; set; }
        public string COLOR { get; set; }
    }
}
