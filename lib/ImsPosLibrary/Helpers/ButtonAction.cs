namespace ImsPosLibrary.Helpers
{
    /// <summary>The mode a screen is in, which decides the buttons it enables.</summary>
    public enum ButtonAction
    {
        Init,
        New,
        Edit,
        View,
        Load,
        Selected,
        CancelClosePage
    }
}
