namespace ImsPosLibraryCore.Models
{
    /// <summary>
    /// A row of RMD_TAXCHARGES_CONFIG: the account (TRNAC) a tax or charge (PARTICULARS) posts to,
    /// its rate and its kind (TYPEFLAG "V" for the rated ones), with the chosen account's ACID and
    /// ACNAME for the grid.
    /// </summary>
    public class TaxChargesSetting
    {
        public int ID { get; set; }
        public string PARTICULARS { get; set; }
        public string Caption { get; set; }
        public decimal RATE { get; set; }
        public string TRNAC { get; set; }
        public string TYPEFLAG { get; set; }
        public string DEFAULT_TRNAC { get; set; }
        public string ACNAME { get; set; }
        public string ACID { get; set; }
    }
}
