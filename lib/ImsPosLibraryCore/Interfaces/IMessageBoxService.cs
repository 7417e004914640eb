namespace ImsPosLibraryCore.Interfaces
{
    /// <summary>What a view model may be handed to show its messages through.</summary>
    public interface IMessageBoxService
    {
    }
}
