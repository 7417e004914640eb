namespace POS.ViewModel
{
    /// <summary>
    /// The boxes of the capital purchase screen that take the focus (FocusedElement); None leaves
    /// it where it is, so setting a box and then None moves the focus even to the same box.
    /// </summary>
    public enum FocusIndex : short
    {
        None = 0,
        RefNo = 2,
        Supplier = 4
    }
}
