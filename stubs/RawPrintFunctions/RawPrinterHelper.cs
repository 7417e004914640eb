// Stand-in for RawPrintFunctions.RawPrinterHelper, which no package registry here serves: sends a
// string unchanged (ZPL, TSPL, ESC/POS, ...) to a Windows printer through the spooler as a RAW job.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace RawPrintFunctions
{
    public static class RawPrinterHelper
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DocInfo
        {
            public string DocName;
            public string OutputFile;
            public string DataType;
        }

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string printerName, out IntPtr printer, IntPtr defaults);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr printer);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int StartDocPrinter(IntPtr printer, int level, [In] DocInfo docInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr printer, byte[] bytes, int count, out int written);

        /// <summary>
        /// Sends text (as UTF-8 bytes) to the printer named as Windows knows it, as one RAW job
        /// called docName. Throws a Win32Exception when the printer cannot be opened or written to.
        /// </summary>
        public static void SendStringToPrinter(string printerName, string text, string docName)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            if (!OpenPrinter(printerName, out IntPtr printer, IntPtr.Zero))
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Printer '" + printerName + "' cannot be opened");
            try
            {
                if (StartDocPrinter(printer, 1, new DocInfo { DocName = docName, DataType = "RAW" }) == 0)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                try
                {
                    if (!StartPagePrinter(printer))
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    bool ok = WritePrinter(printer, bytes, bytes.Length, out int written);
                    EndPagePrinter(printer);
                    if (!ok || written != bytes.Length)
                        throw new Win32Exception(Marshal.GetLastWin32Error(), "Printer '" + printerName + "' took " + written + " of " + bytes.Length + " bytes");
                }
                finally
                {
                    EndDocPrinter(printer);
                }
            }
            finally
            {
                ClosePrinter(printer);
            }
        }
    }
}
