using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// Reads and writes the ledger and party accounts: the RMD_ACLIST row of an account or group
    /// with its payment details (Party_Payment_Info), and the party areas and categories. A new
    /// account's ACID is its root type (ACTYPE, "PA" for parties) followed by the next number.
    /// </summary>
    public class AccountSaveAndUpdate
    {
        private const string AccountColumns = "ACID, ACNAME, ACCODE, [ADDRESS], CRLIMIT, CRPERIOD, EMAIL, FAX, PHONE, HASSUBLEDGER, ISACTIVE, LEVELS, MCAT, " +
            "IsBasicAc, PARENT, [TYPE], VATNO, ACTYPE, PTYPE, MAPID, DIV, DDA_NO, NCDA_NO, BlockNegativeBalance, CONTRACTPRICEID, LEADTIME, SERIAL, AREA_ID, CATEGORY_ID";
        private const string AccountSelect = "SELECT r.*, pi.BANKID, pi.BRANCH, pi.ACCOUNTNUMBER FROM RMD_ACLIST r LEFT JOIN Party_Payment_Info pi ON r.ACID = pi.ACID";

        private readonly Account account;
        private readonly SqlTransaction transaction;

        public AccountSaveAndUpdate()
        {
        }

        /// <summary>The account to save, update or delete; a given transaction is used instead of a connection of its own.</summary>
        public AccountSaveAndUpdate(Account account, SqlTransaction transaction = null)
        {
            this.account = account;
            this.transaction = transaction;
        }

        public string ConnString { get; set; } = GlobalClass.DataConnectionString;

        public ObservableCollection<RateGroup_Master> getRateGroupList()
        {
            using (var conn = new SqlConnection(ConnString))
                return new ObservableCollection<RateGroup_Master>(conn.Query<RateGroup_Master>("SELECT RateGroupId, RateGroupName FROM RateGroup_Master ORDER BY RateGroupName"));
        }

        public bool checkDuplicateCategory(string name)
        {
            return Exists("SELECT COUNT(*) FROM TBLPARTYCATEGORY WHERE CATEGORY_NAME = @name", name);
        }

        public bool checkDuplicateArea(string name)
        {
            return Exists("SELECT COUNT(*) FROM TBLAREA WHERE AREA_NAME = @name", name);
        }

        /// <summary>Adds the category and returns its new id.</summary>
        public int SaveNewCategory(string name)
        {
            return Insert("INSERT INTO TBLPARTYCATEGORY (CATEGORY_NAME) VALUES (@name); SELECT CAST(SCOPE_IDENTITY() AS INT)", name);
        }

        /// <summary>Adds the area and returns its new id.</summary>
        public int SaveNewArea(string name)
        {
            return Insert("INSERT INTO TBLAREA (AREA_NAME) VALUES (@name); SELECT CAST(SCOPE_IDENTITY() AS INT)", name);
        }

        private bool Exists(string sql, string name)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.ExecuteScalar<int>(sql, new { name }) > 0;
        }

        private int Insert(string sql, string name)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.ExecuteScalar<int>(sql, new { name });
        }

        /// <summary>The next party code in result: one more than the highest numeric code of a party account.</summary>
        public FunctionResponse GeneratePartyCode()
        {
            return Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                    return conn.ExecuteScalar<long>("SELECT ISNULL(MAX(CONVERT(BIGINT, ACCODE)), 0) + 1 FROM RMD_ACLIST " +
                        "WHERE ACID LIKE 'PA%' AND TYPE = 'A' AND ISNUMERIC(ACCODE) = 1 AND ACCODE NOT LIKE '%[^0-9]%'").ToString();
            });
        }

        /// <summary>Every party account and group (ACID starting "PA") with its payment details.</summary>
        public IEnumerable<Account> LoadPartyTree()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<Account>(AccountSelect + " WHERE r.ACID LIKE 'PA%' ORDER BY r.ACNAME").ToList();
        }

        /// <summary>The full record of the tree node (an Account) that was selected, in result.</summary>
        public FunctionResponse ATreePropertyChange(object sender)
        {
            return Try.Run(() =>
            {
                using (var conn = new SqlConnection(ConnString))
                    return conn.QuerySingle<Account>(AccountSelect + " WHERE r.ACID = @ACID", new { ((Account)sender).ACID });
            });
        }

        /// <summary>The party group of the given ACID, or null.</summary>
        public Account getPartyParent(string parentId)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.QueryFirstOrDefault<Account>("SELECT * FROM RMD_ACLIST WHERE ACID = @parentId", new { parentId });
        }

        /// <summary>The serial number the next account takes.</summary>
        public int getSERIAL()
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.ExecuteScalar<int>("SELECT ISNULL(MAX(SERIAL), 0) + 1 FROM RMD_ACLIST");
        }

        /// <summary>Saves a new ledger account or group under its root type's ACID series; sets its ACID.</summary>
        public bool SaveLedgerAccount(Account newAccount)
        {
            return Run((conn, tran) =>
            {
                FillFromParent(conn, tran, newAccount);
                return Insert(conn, tran, newAccount, newAccount.ACTYPE);
            });
        }

        /// <summary>
        /// Saves a new party (ACID "PA" + number, ACTYPE "PA"); a party without a group goes
        /// under the party root, one level below its group. Sets its ACID.
        /// </summary>
        public bool SavePartyAccount(Account party)
        {
            return Run((conn, tran) =>
            {
                party.ACTYPE = "PA";
                party.PARENT = string.IsNullOrEmpty(party.PARENT) ? "PA" : party.PARENT;
                FillFromParent(conn, tran, party);
                return Insert(conn, tran, party, "PA");
            });
        }

        /// <summary>
        /// Writes the account given to the constructor over its row and payment details; the
        /// columns named (those its screen doesn't load) keep their stored values.
        /// </summary>
        public bool UpdateLedgerAccount(params string[] unloaded)
        {
            return Run((conn, tran) =>
            {
                string sets = string.Join(", ", AccountColumns.Split(',').Select(c => c.Trim()).Where(c => c != "ACID" && !unloaded.Contains(c)).Select(c => c + " = @" + c.Trim('[', ']')));
                bool updated = conn.Execute("UPDATE RMD_ACLIST SET " + sets + " WHERE ACID = @ACID", Params(account), tran) > 0;
                SavePaymentInfo(conn, tran, account);
                return updated;
            });
        }

        /// <summary>Moves the account given to the constructor under its PARENT at its LEVELS; nothing else of it changes.</summary>
        public FunctionResponse MoveAccount()
        {
            return Try.Run(() => Run((conn, tran) => conn.Execute("UPDATE RMD_ACLIST SET PARENT = @PARENT, LEVELS = @LEVELS WHERE ACID = @ACID", new { account.PARENT, account.LEVELS, account.ACID }, tran) > 0));
        }

        /// <summary>Deletes the account given to the constructor; a group that still holds accounts is refused.</summary>
        public FunctionResponse DeleteAccount()
        {
            return Try.Run(() => Run((conn, tran) =>
            {
                if (conn.ExecuteScalar<int>("SELECT COUNT(*) FROM RMD_ACLIST WHERE PARENT = @ACID", new { account.ACID }, tran) > 0)
                    throw new InvalidOperationException("The group " + account.ACNAME + " still holds accounts. Move or delete them first.");
                conn.Execute("DELETE FROM Party_Payment_Info WHERE ACID = @ACID", new { account.ACID }, tran);
                return conn.Execute("DELETE FROM RMD_ACLIST WHERE ACID = @ACID", new { account.ACID }, tran) > 0;
            }));
        }

        /// <summary>
        /// What an account made outside the tree (a dialog, an import) lacks: its level (one below
        /// its group's, 1 under a root), its type (its group's, or the group itself for a level-1
        /// group) and its serial.
        /// </summary>
        private static void FillFromParent(SqlConnection conn, SqlTransaction tran, Account ac)
        {
            var parent = conn.QueryFirstOrDefault("SELECT LEVELS, ISNULL(ACTYPE, ACID) ACTYPE FROM RMD_ACLIST WHERE ACID = @PARENT", new { ac.PARENT }, tran);
            if (ac.LEVELS == 0)
                ac.LEVELS = parent == null ? (byte)1 : (byte)(parent.LEVELS + 1);
            if (string.IsNullOrEmpty(ac.ACTYPE) && parent != null)
                ac.ACTYPE = (string)parent.ACTYPE;
            if (ac.SERIAL == 0)
                ac.SERIAL = conn.ExecuteScalar<int>("SELECT ISNULL(MAX(SERIAL), 0) + 1 FROM RMD_ACLIST", null, tran);
        }

        private bool Insert(SqlConnection conn, SqlTransaction tran, Account newAccount, string prefix)
        {
            newAccount.ACID = prefix + conn.ExecuteScalar<int>("SELECT ISNULL(MAX(CONVERT(INT, SUBSTRING(ACID, LEN(@prefix) + 1, 20))), 0) + 1 FROM RMD_ACLIST " +
                "WHERE ACID LIKE @prefix + '%' AND SUBSTRING(ACID, LEN(@prefix) + 1, 20) NOT LIKE '%[^0-9]%' AND LEN(ACID) > LEN(@prefix)", new { prefix }, tran);
            string values = string.Join(", ", AccountColumns.Split(',').Select(c => "@" + c.Trim().Trim('[', ']')));
            bool saved = conn.Execute("INSERT INTO RMD_ACLIST (" + AccountColumns + ") VALUES (" + values + ")", Params(newAccount), tran) > 0;
            SavePaymentInfo(conn, tran, newAccount);
            return saved;
        }

        /// <summary>
        /// The account's values of the saved columns, by exact name before a name differing in
        /// case (Dapper would also match the tree's Parent node to @PARENT, ignoring case), and
        /// Account's own before one it hides (ISACTIVE).
        /// </summary>
        private static DynamicParameters Params(Account ac)
        {
            var p = new DynamicParameters();
            foreach (string column in AccountColumns.Split(',').Select(c => c.Trim().Trim('[', ']')))
                p.Add(column, typeof(Account).GetProperties().Where(x => x.Name.Equals(column, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(x => x.Name != column).ThenBy(x => x.DeclaringType != typeof(Account)).First().GetValue(ac));
            return p;
        }

        /// <summary>Replaces the account's payment details; an account without a bank keeps none.</summary>
        private static void SavePaymentInfo(SqlConnection conn, SqlTransaction tran, Account ac)
        {
            conn.Execute("DELETE FROM Party_Payment_Info WHERE ACID = @ACID", new { ac.ACID }, tran);
            if (!string.IsNullOrEmpty(ac.BANKID))
                conn.Execute("INSERT INTO Party_Payment_Info (ACID, BANKID, BRANCH, ACCOUNTNUMBER) VALUES (@ACID, @BANKID, @BRANCH, @ACCOUNTNUMBER)",
                    new { ac.ACID, ac.BANKID, ac.BRANCH, ac.ACCOUNTNUMBER }, tran);
        }

        /// <summary>Runs the work in the caller's transaction, or in one of its own committed when the work returns.</summary>
        private bool Run(Func<SqlConnection, SqlTransaction, bool> work)
        {
            if (transaction != null)
                return work(transaction.Connection, transaction);
            using (var conn = new SqlConnection(ConnString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction())
                {
                    bool done = work(conn, tran);
                    tran.Commit();
                    return done;
                }
            }
        }
    }
}
