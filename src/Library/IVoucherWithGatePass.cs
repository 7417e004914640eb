using ImsPosLibrary.Helpers;

namespace POS.Library
{
    /// <summary>A voucher screen that prints a gate pass for its goods; the voucher header's Gate Pass button runs the command.</summary>
    public interface IVoucherWithGatePass
    {
        RelayCommand PrintGatePassCommand { get; }

        void PrintGatePass(object obj);
    }
}
