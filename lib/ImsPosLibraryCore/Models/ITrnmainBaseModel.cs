namespace ImsPosLibraryCore.Models
{
    /// <summary>A screen whose data is a voucher: the views reach the voucher through it.</summary>
    public interface ITrnmainBaseModel
    {
        TrnMainBaseModel TrnMainBaseModelObj { get; set; }
    }
}
