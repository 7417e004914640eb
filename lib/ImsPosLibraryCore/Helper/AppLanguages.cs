namespace ImsPosLibraryCore.Helper
{
    /// <summary>The language the program's texts are shown in (columns of TEXT_CONVERTER).</summary>
    public enum AppLanguages
    {
        /// <summary>The texts as written in the program (DEFAULT_TEXT).</summary>
        Default
    }
}
