using System;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>This run of the program, as the activity log and the data layer's requests name it.</summary>
    public static class Session
    {
        /// <summary>A new id for each start of the program.</summary>
        public static string SessionId { get; } = Guid.NewGuid().ToString("N");
    }
}
