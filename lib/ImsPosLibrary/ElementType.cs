namespace ImsPosLibrary
{
    /// <summary>
    /// The fields of the account-based note screens that BaseViewModel.FocusedElement moves the
    /// focus to; None (0) clears the request so the same field can be asked for again.
    /// </summary>
    public static class ElementType
    {
        public const short None = 0;
        public const short AccountText = 1;
        public const short SupplierNameText = 2;
        public const short Account = 3;
        public const short AccountSelector = 4;
    }
}
