using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>
    /// The user settings: the users of USERPROFILES, their menu rights (MENURIGHTS), bill-menu
    /// rights (BILLMENURIGHTS, of the same shape), additional rights (USERRIGHTS: UNAME, right,
    /// value) and divisions, and the default rights of defaultuserrights — the tables the login reads.
    /// </summary>
    public partial class UserDataAccess
    {
        /// <summary>
        /// The additional rights the program checks: entering vouchers with a back date
        /// (BACKDATEENTRY) and changing the purchase rate (PRATEEDIT).
        /// </summary>
        private static readonly string[] AdditionalRights = { "BACKDATEENTRY", "PRATEEDIT" };

        private const string RightColumns = "UNAME, MID, [NEW], [OPEN], [EDIT], [DELETE], [PRINT], [EXPORT], [POST]";

        /// <summary>
        /// Creates where the database lacks them the tables of the bill-menu rights (as MENURIGHTS),
        /// the additional and the default rights, and the USERPROFILES columns the settings write.
        /// </summary>
        internal static void CreateRightsTables(IDbConnection conn)
        {
            conn.Execute(@"
IF OBJECT_ID('BILLMENURIGHTS') IS NULL AND OBJECT_ID('MENURIGHTS') IS NOT NULL
    SELECT TOP 0 * INTO BILLMENURIGHTS FROM MENURIGHTS;
IF OBJECT_ID('USERRIGHTS') IS NULL
    CREATE TABLE USERRIGHTS (UNAME NVARCHAR(50) NOT NULL, [right] NVARCHAR(50) NOT NULL, value NVARCHAR(50) NULL);
IF OBJECT_ID('defaultuserrights') IS NULL
    CREATE TABLE defaultuserrights ([User] NVARCHAR(50) NOT NULL, AdditionalInfoJson NVARCHAR(MAX) NULL, MenuJson NVARCHAR(MAX) NULL, BillMenuJson NVARCHAR(MAX) NULL);
IF OBJECT_ID('USERPROFILES') IS NOT NULL
BEGIN
    IF COL_LENGTH('USERPROFILES', 'DISLIMIT') IS NULL ALTER TABLE USERPROFILES ADD DISLIMIT NUMERIC(18, 2) NOT NULL DEFAULT 0;
    IF COL_LENGTH('USERPROFILES', 'DESCRIPTION') IS NULL ALTER TABLE USERPROFILES ADD DESCRIPTION NVARCHAR(200) NULL;
    IF COL_LENGTH('USERPROFILES', 'ACCOUNT') IS NULL ALTER TABLE USERPROFILES ADD ACCOUNT NVARCHAR(50) NULL;
    IF COL_LENGTH('USERPROFILES', 'email') IS NULL ALTER TABLE USERPROFILES ADD email NVARCHAR(100) NULL;
    IF COL_LENGTH('USERPROFILES', 'Discontinue') IS NULL ALTER TABLE USERPROFILES ADD Discontinue TINYINT NOT NULL DEFAULT 0;
END");
        }

        /// <summary>Every user and group, the discontinued ones too.</summary>
        public List<UserProfiles> UserList()
        {
            return ReadUsers("SELECT * FROM USERPROFILES");
        }

        /// <summary>The users and groups that are not discontinued.</summary>
        public List<UserProfiles> getUserList()
        {
            return ReadUsers("SELECT * FROM USERPROFILES WHERE ISNULL(Discontinue, 0) = 0");
        }

        private List<UserProfiles> ReadUsers(string sql)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<UserProfiles>(sql).ToList();
        }

        /// <summary>Every additional right with the user's value (none for an empty or unknown user).</summary>
        public List<userRight> getUserRightList(string uname)
        {
            using (var conn = new SqlConnection(ConnString))
                return ReadUserRights(conn, uname);
        }

        private static List<userRight> ReadUserRights(IDbConnection conn, string uname)
        {
            var stored = conn.Query<userRight>("SELECT [right], value FROM USERRIGHTS WHERE UNAME = @uname", new { uname }).ToList();
            return AdditionalRights.Select(r => new userRight
            {
                right = r,
                value = stored.FirstOrDefault(x => string.Equals(x.right, r, StringComparison.OrdinalIgnoreCase))?.value
            }).ToList();
        }

        /// <summary>The divisions the user may log into, by NAME, each giving its INITIAL.</summary>
        public Dictionary<string, string> getUserDivision(string uname)
        {
            using (var conn = new SqlConnection(ConnString))
            {
                var user = new UserProfiles { userDivision = conn.ExecuteScalar<string>("SELECT userDivision FROM USERPROFILES WHERE UNAME = @uname", new { uname }) };
                return conn.Query<TDivision>("SELECT * FROM DIVISION WHERE INITIAL IN @initials", new { initials = user.divisions.ToList() })
                    .ToDictionary(x => x.NAME, x => x.INITIAL);
            }
        }

        /// <summary>The user's rights on the entries of the main menu.</summary>
        public List<MenuRight> getDesktopMenuRights(string uname)
        {
            return ReadRights("MENURIGHTS", uname);
        }

        /// <summary>The user's rights on the entries of the bill screen's menu.</summary>
        public List<MenuRight> getDesktopBillMenuRights(string uname)
        {
            return ReadRights("BILLMENURIGHTS", uname);
        }

        private List<MenuRight> ReadRights(string table, string uname)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.Query<MenuRight>("SELECT " + RightColumns + " FROM " + table + " WHERE UNAME = @uname", new { uname }).ToList();
        }

        /// <summary>The default rights saved for a user or user type, or null.</summary>
        public DefaultUserRightsModel GetDefaultUserRightsOfSelectedUser(string user)
        {
            using (var conn = new SqlConnection(ConnString))
                return conn.QueryFirstOrDefault<DefaultUserRightsModel>("SELECT * FROM defaultuserrights WHERE [User] = @user", new { user });
        }

        /// <summary>
        /// Adds (mode "add") or changes a user with its menu, bill-menu and additional rights, in
        /// one transaction. A user without PARENT goes into the group the selected node is, or is
        /// in. A null PASSWORD, DESCRIPTION or ACCOUNT keeps the stored one.
        /// </summary>
        public FunctionResponse saveUser(RequstData<UserProfiles> request, UserProfiles selected)
        {
            UserProfiles u = request.data;
            bool add = request.mode == "add";
            if (string.IsNullOrEmpty(u.PARENT))
                u.PARENT = add && selected.IsGroup ? selected.UNAME : selected.PARENT;
            try
            {
                using (var conn = new SqlConnection(ConnString))
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    {
                        if (add && conn.ExecuteScalar<int>("SELECT COUNT(*) FROM USERPROFILES WHERE UNAME = @UNAME", new { u.UNAME }, tran) > 0)
                            return new FunctionResponse { status = "error", result = "User '" + u.UNAME + "' already exists." };
                        if (add && u.TYPE == "A" && string.IsNullOrEmpty(u.PASSWORD))
                            return new FunctionResponse { status = "error", result = "A new user needs a password." };
                        var row = new { u.UNAME, u.PASSWORD, u.ROLE, u.userDivision, u.userWarehouse, u.TYPE, u.PARENT, u.DISLIMIT, u.DESCRIPTION, u.ACCOUNT, u.email, u.Discontinue };
                        string sql = add
                            ? "INSERT INTO USERPROFILES (UNAME, PASSWORD, ROLE, userDivision, userWarehouse, TYPE, PARENT, DISLIMIT, DESCRIPTION, ACCOUNT, email, Discontinue) " +
                              "VALUES (@UNAME, @PASSWORD, @ROLE, @userDivision, @userWarehouse, @TYPE, @PARENT, @DISLIMIT, @DESCRIPTION, @ACCOUNT, @email, @Discontinue)"
                            : "UPDATE USERPROFILES SET PASSWORD = ISNULL(@PASSWORD, PASSWORD), ROLE = @ROLE, userDivision = @userDivision, userWarehouse = @userWarehouse, " +
                              "TYPE = @TYPE, PARENT = @PARENT, DISLIMIT = @DISLIMIT, DESCRIPTION = ISNULL(@DESCRIPTION, DESCRIPTION), ACCOUNT = ISNULL(@ACCOUNT, ACCOUNT), " +
                              "email = @email, Discontinue = @Discontinue WHERE UNAME = @UNAME";
                        if (conn.Execute(sql, row, tran) == 0)
                            return new FunctionResponse { status = "error", result = "User '" + u.UNAME + "' not found." };

                        SaveRights(conn, tran, "MENURIGHTS", u.UNAME, u.MenuRights);
                        SaveRights(conn, tran, "BILLMENURIGHTS", u.UNAME, u.BillMenuRights);
                        conn.Execute("DELETE FROM USERRIGHTS WHERE UNAME = @UNAME", new { u.UNAME }, tran);
                        conn.Execute("INSERT INTO USERRIGHTS (UNAME, [right], value) VALUES (@UNAME, @right, @value)",
                            u.userRights.Select(r => new { u.UNAME, r.right, r.value }), tran);
                        tran.Commit();
                        return new FunctionResponse { status = "ok", result = u };
                    }
                }
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.GetBaseException().Message };
            }
        }

        /// <summary>Replaces the user's rows of a rights table by every node of the rights tree.</summary>
        private static void SaveRights(IDbConnection conn, IDbTransaction tran, string table, string uname, IEnumerable<MenuRight> rights)
        {
            conn.Execute("DELETE FROM " + table + " WHERE UNAME = @uname", new { uname }, tran);
            conn.Execute("INSERT INTO " + table + " (" + RightColumns + ") VALUES (@UNAME, @MID, @NEW, @OPEN, @EDIT, @DELETE, @PRINT, @EXPORT, @POST)",
                Flatten(rights).Select(m => new { UNAME = uname, m.MID, m.NEW, m.OPEN, m.EDIT, m.DELETE, m.PRINT, m.EXPORT, m.POST }), tran);
        }

        /// <summary>The nodes of a rights tree and all nodes under them, each before its children.</summary>
        public static IEnumerable<MenuRight> Flatten(IEnumerable<ITreeNode> nodes)
        {
            return nodes.OfType<MenuRight>().SelectMany(m => new[] { m }.Concat(Flatten(m.Children)));
        }
    }
}
