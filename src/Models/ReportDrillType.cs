namespace POS.Models
{
    /// <summary>
    /// What a report's context menu opens: another report (the default) or the voucher of the row.
    /// </summary>
    public enum ReportDrillType
    {
        Report,
        Voucher
    }
}
