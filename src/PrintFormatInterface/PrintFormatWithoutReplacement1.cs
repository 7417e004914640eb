/*
 * Holds two settable strings, title and vname, with no logic of its own.
 */
using System.Security.Policy;

namespace POS.PrintFormatInterface
{
    public class PrintFormatWithoutReplacement1
    {
        public string title { get; set; }

        public string vname { get; set; }

        /// <summary>
        /// Both properties stay null until set.
        /// </summary>
        public PrintFormatWithoutReplacement1()
        {

        }
    }
}
