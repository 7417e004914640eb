using ImsPosLibraryCore.Models;
using System;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Runs data work and answers as the data layer does: "ok" with its result, or "error" with the message.</summary>
    internal static class Try
    {
        internal static FunctionResponse Run(Func<object> work)
        {
            try
            {
                return new FunctionResponse { status = "ok", result = work() };
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.GetBaseException().Message };
            }
        }
    }
}
