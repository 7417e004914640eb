using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Linq;
using Xunit;

namespace POS.Tests
{
    /// <summary>The ledger lines of a debit note (account base) with a flat discount.</summary>
    public class DebitNoteLedgerTests
    {
        /// <summary>
        /// Gross 1000, discount 100 and VAT 117: the lines the note's save builds (the discount
        /// debited beside the party) balance, so the party is debited once, at NETAMNT 1017.
        /// </summary>
        [Fact]
        public void NoteWithFlatDiscountChargesThePartyOnceAtNet()
        {
            var note = new TrnMainBaseModel { VoucherType = VoucherTypeEnum.DebitNote, VCHRNO = "DN1-A-1", TRNAC = "PA1", NETAMNT = 1017, DCAMNT = 100 };
            note.TrntranList.Add(new TrnTran { A_ACID = "PR1", CRAMNT = 1000 });
            note.TrntranList.Add(new TrnTran { A_ACID = "VAT1", CRAMNT = 117 });
            note.TrntranList.Add(new TrnTran { A_ACID = "PA1", DRAMNT = note.NETAMNT });
            note.TrntranList.Add(new TrnTran { A_ACID = "DI1", DRAMNT = note.DCAMNT });

            note.PrepareTranList("accountbase");

            var party = Assert.Single(note.TrntranList, x => x.A_ACID == "PA1");
            Assert.Equal(note.NETAMNT, party.DRAMNT);
            Assert.Equal(note.TrntranList.Sum(x => x.CRAMNT), note.TrntranList.Sum(x => x.DRAMNT));
        }
    }
}
