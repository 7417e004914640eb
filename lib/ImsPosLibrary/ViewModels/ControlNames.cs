namespace ImsPosLibrary.ViewModels
{
    /// <summary>The entry fields a screen can move the focus to through BaseViewModel.FocusedElement.</summary>
    public enum ControlNames : short
    {
        ItemCode = 1
    }
}
