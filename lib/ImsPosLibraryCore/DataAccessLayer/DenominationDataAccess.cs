using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// The cash counts (DENOMINATION): each count is saved under a serial of its own with the
    /// date, the user and the terminal; a new count lists the face values counted before.
    /// </summary>
    public class DenominationDataAccess
    {
        private const string CreateTable = "IF OBJECT_ID('DENOMINATION') IS NULL CREATE TABLE DENOMINATION (SERIAL INT NOT NULL, NOTE FLOAT NOT NULL, QTY INT NOT NULL, AMOUNT FLOAT NOT NULL, TRNDATE DATETIME NOT NULL, UNAME NVARCHAR(50), TERMINAL NVARCHAR(50))";

        public string ConnString { get; set; } = GlobalClass.DataConnectionString;

        /// <summary>Raised when a line of the list LoadDenominationList gave changes.</summary>
        public event PropertyChangedEventHandler DenoPropertyChangeHandler;

        /// <summary>A line with no notes for each face value counted before, highest first.</summary>
        public List<Denomination> LoadDenominationList()
        {
            using (var conn = new SqlConnection(ConnString))
            {
                conn.Execute(CreateTable);
                var list = conn.Query<double>("SELECT DISTINCT NOTE FROM DENOMINATION ORDER BY NOTE DESC").Select(x => new Denomination { NOTE = x }).ToList();
                list.ForEach(x => x.PropertyChanged += (s, e) => DenoPropertyChangeHandler?.Invoke(s, e));
                return list;
            }
        }

        /// <summary>Saves the lines that hold an amount (the one being entered and the list) as a new count.</summary>
        public bool SaveDenomination(Denomination deno, List<Denomination> list)
        {
            using (var conn = new SqlConnection(ConnString))
            {
                conn.Open();
                conn.Execute(CreateTable);
                using (var tran = conn.BeginTransaction())
                {
                    int serial = conn.ExecuteScalar<int>("SELECT ISNULL(MAX(SERIAL), 0) + 1 FROM DENOMINATION WITH (TABLOCKX)", null, tran);
                    var lines = list.Concat(new[] { deno }).Where(x => x.AMOUNT != 0)
                        .Select(x => new { SERIAL = serial, x.NOTE, x.QTY, x.AMOUNT, GlobalClass.CurUser?.UNAME, GlobalClass.Terminal });
                    int saved = conn.Execute("INSERT INTO DENOMINATION (SERIAL, NOTE, QTY, AMOUNT, TRNDATE, UNAME, TERMINAL) VALUES (@SERIAL, @NOTE, @QTY, @AMOUNT, GETDATE(), @UNAME, @Terminal)", lines, tran);
                    tran.Commit();
                    return saved > 0;
                }
            }
        }
    }
}
