namespace ImsPosLibraryCore.Models
{
    /// <summary>The shipping details of an export bill, a row of NSAL: shipper, consignee, vessel or flight, and the places of loading, discharge and delivery.</summary>
    public class ShippingAndLogistic
    {
        public string VCHRNO { get; set; }
        public string SHIPPER { get; set; }
        public string CONSIGNEE { get; set; }
        public string VESFLT { get; set; }
        public string PLCLOAD { get; set; }
        public string PORTDIS { get; set; }
        public string PLCDEV { get; set; }
    }
}
