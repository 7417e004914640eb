using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Reversal of a saved voucher: a voucher of the reversing type (TransactionTableResolver) that
    /// refers to it through REFBILL and undoes its stock and account movements.
    /// </summary>
    public class VoucherReverseDataAccess : TrnmainSaveAndLoad
    {
        public VoucherReverseDataAccess()
        {
        }

        public VoucherReverseDataAccess(TrnMainBaseModel trnMain) : base(trnMain)
        {
        }

        /// <summary>Whether the voucher has been reversed; if so its ReverseStatus names the reversing voucher and its remarks.</summary>
        public bool CheckReverseVoucherStatus(TrnMainBaseModel trnMain)
        {
            trnMain.ReverseStatus = null;
            TransactionTableResolver.GetReverseVoucherType(trnMain, trnMain.VoucherType);
            return trnMain.ReverseStatus != null;
        }

        /// <summary>
        /// Saves the loaded voucher again as its reversing voucher: the reversing type, the next number,
        /// REFBILL the reversed voucher, incoming and outgoing quantities and debits and credits swapped.
        /// </summary>
        public FunctionResponse SaveReverseVoucher()
        {
            var reversed = TrnMain.VCHRNO;
            TrnMain.VoucherType = TransactionTableResolver.GetReverseVoucherType(TrnMain, TrnMain.VoucherType);
            TrnMain.REFBILL = reversed;
            TrnMain.VCHRNO = null;
            TrnMain.Mode = "NEW";
            foreach (TrnProd p in TrnMain.ProdList.Concat(TrnMain.AdditionProdList ?? Enumerable.Empty<TrnProd>()))
                SwapProd(p);
            foreach (TrnTran t in TrnMain.TrntranList)
                (t.DRAMNT, t.CRAMNT) = (t.CRAMNT, t.DRAMNT);
            return SaveData();
        }

        private static void SwapProd(TrnProd p)
        {
            (p.RealQty, p.REALQTY_IN) = (p.REALQTY_IN, p.RealQty);
            (p.AltQty, p.ALTQTY_IN) = (p.ALTQTY_IN, p.AltQty);
        }
    }
}
