namespace ImsPosLibraryCore.Models
{
    /// <summary>A cost center (a row of COSTCENTER) that a voucher's amounts may be booked to.</summary>
    public class TCostCenter
    {
        public string CostCenterName { get; set; }
    }
}
