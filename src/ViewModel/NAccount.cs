/*
 * Account that also carries a PATH string.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace POS.ViewModel
{
    public class NAccount: Account
    {
        public string PATH { get; set; }
    }
}
