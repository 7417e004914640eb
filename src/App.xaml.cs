using NLog;
using System.Diagnostics;
using System.Windows;

namespace POS
{
    /// <summary>
    /// The program: it starts with the Login window, which opens the MainWindow.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>True under a debugger; the login hands it to the version check.</summary>
        public static bool debugMode = Debugger.IsAttached;

        public static Logger MainLogger = LogManager.GetLogger("POS");

        public App()
        {
            // Excel files are read through ExcelDataReader, which needs the code-page encodings.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
    }
}
