using System;
using System.IO;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>A plain-text error log kept in a local file, for errors met before the database can be reached.</summary>
    public static class LogError
    {
        /// <summary>Appends one time-stamped line to the log file, creating it when missing.</summary>
        public static void appendText(string logFile, string text)
        {
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
