using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Stores a migrated sales voucher: its head in TRNMAIN and its lines in TRNPROD, the tables of the sales (TransactionTableResolver), in one transaction.</summary>
    public class DataMigrationDataAccess
    {
        private readonly MTrnMain trnMain;

        /// <summary>The head of the sale, with the service charge in STAXVALUE as the voucher save writes it and Bill Preview reads it.</summary>
        private const string MainInsert = @"INSERT INTO TRNMAIN (guid, VCHRNO, VoucherType, TRN_DATE, TRNDATE, BSDATE, DIVISION, PhiscalID, TRNAC, PARAC, TRNMODE, TRNUSER, TERMINAL, TRNTIME,
    BILLTO, BILLTOADD, BILLTOTEL, REFBILL, VNUM, EXPORT, TOTAMNT, DCAMNT, STAXVALUE, TAXABLE, NONTAXABLE, VATAMNT, ROUNDOFF, NETAMNT, TENDER, EDATE)
VALUES (@guid, @VCHRNO, @VoucherType, @TRN_DATE, @TRNDATE, @BSDATE, @DIVISION, @PhiscalID, @TRNAC, @PARAC, @TRNMODE, @TRNUSER, @TERMINAL, @TRNTIME,
    @BILLTO, @BILLTOADD, @BILLTOTEL, @REFBILL, @VNUM, @EXPORT, @TOTAMNT, @DCAMNT, @STAX, @TAXABLE, @NONTAXABLE, @VATAMNT, @ROUNDOFF, @NETAMNT, @TENDER, @Edate)";

        public DataMigrationDataAccess(MTrnMain trnMain)
        {
            this.trnMain = trnMain;
        }

        /// <summary>
        /// Saves the voucher as it came (the lines go out of stock as sold); status "ok" with the
        /// VCHRNO, else "error" with the message. The mode is not used by a migration save.
        /// </summary>
        public FunctionResponse SaveData(string mode)
        {
            return Try.InTransaction(ConnectionDbInfo.ConnectionString, (conn, tran) =>
            {
                conn.Execute(MainInsert, trnMain, tran);
                conn.Execute(@"INSERT INTO TRNPROD (VCHRNO, DIVISION, PhiscalID, VoucherType, SNO, MCODE, ITEMDESC, UNIT, ALTUNIT, WAREHOUSE, BC, Quantity, REALQTY, ALTQTY,
    EXRATE, RATE, REALRATE, ALTRATE, AMOUNT, ISVAT, DISCOUNT, SERVICETAX, TAXABLE, NONTAXABLE, VAT, NETAMOUNT)
VALUES (@VCHRNO, @DIVISION, @PhiscalID, @VoucherType, @SNO, @MCODE, @ITEMDESC, @UNIT, @ALTUNIT, @WAREHOUSE, @BC, @Quantity, @RealQty, @AltQty,
    @EXRATE, @RATE, @REALRATE, @ALTRATE, @AMOUNT, @ISVAT, @DISCOUNT, @SERVICETAX, @TAXABLE, @NONTAXABLE, @VAT, @NETAMOUNT)", trnMain.ProdList, tran);
                return trnMain.VCHRNO;
            });
        }
    }
}
