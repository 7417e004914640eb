namespace ImsPosLibraryCore.Models
{
    /// <summary>The combo item (comboid) a combo scheme's lines belong to.</summary>
    public class ComboItems
    {
        public string comboid { get; set; }
    }

    /// <summary>A row of PAYMENTMODES: a tender and the account (ACID) it posts to.</summary>
    public class PaymentModeType
    {
        public string PAYMENTMODENAME { get; set; }
        public string ACID { get; set; }
    }

    /// <summary>What a discount scheme is set on: DiscountType ("mgroup", "parent" or "item") and the group (Mgroup).</summary>
    public class Scheme_MgroupParent
    {
        public int DisID { get; set; }
        public string DiscountType { get; set; }
        public string Mgroup { get; set; }
    }

    /// <summary>The answer of a save: status "ok" or "error".</summary>
    public class SaveDataModel
    {
        public string status { get; set; }
    }
}
