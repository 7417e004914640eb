namespace ImsPosLibraryCore.Enums
{
    /// <summary>The parts of the journal voucher screen its view model moves the focus to.</summary>
    public enum FocusableElementsInJV : short
    {
        FORM = 1
    }
}
