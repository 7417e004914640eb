namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A cost put on an import purchase: the amount debited to the cost account (Acid) against its
    /// contra account (B_ACID); IsUnitCost says whether it counts in the items' unit cost.
    /// </summary>
    public class AddtionalCostAccount
    {
        public string Acid { get; set; }
        public string AcName { get; set; }
        public decimal Amount { get; set; }
        public string Remarks { get; set; }
        public TAcList AccountItem { get; set; }
        public string B_ACID { get; set; }
        public TAcList B_AccountItem { get; set; }
        public bool IsUnitCost { get; set; }
    }
}
