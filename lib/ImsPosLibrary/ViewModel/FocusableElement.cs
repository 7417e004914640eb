namespace ImsPosLibrary.ViewModel
{
    /// <summary>The fields of the item-based note screens that BaseViewModel.FocusedElement moves the focus to.</summary>
    public enum FocusableElement : short
    {
        ProductModel = 1
    }
}
