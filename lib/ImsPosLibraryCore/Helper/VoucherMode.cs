namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The mode a voucher is stored under (TTrnMain.VMODE). Ordinary vouchers are stored as 1 and
    /// capital purchases as 3; export sales and import purchases are stored as View.
    /// </summary>
    public enum VoucherMode : byte
    {
        View = 2
    }
}
