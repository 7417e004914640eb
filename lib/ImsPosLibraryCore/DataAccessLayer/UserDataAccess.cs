using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the users, their rights and divisions.</summary>
    public partial class UserDataAccess
    {
        public string ConnString { get; set; }

        /// <summary>
        /// Checks a user's name and password and loads the user for the chosen fiscal year, with
        /// the menu and additional rights. The status is "401" for a wrong name or password or a
        /// discontinued user, "Weak Password" where the password no longer meets the strength rule,
        /// "QsnAns" where the user has no security answers yet, else "ok"; past the password
        /// check, result is the UserProfiles.
        /// </summary>
        public FunctionResponse GetLoginInfo(ApplicationUser login)
        {
            try
            {
                using (var conn = new SqlConnection(ConnString))
                {
                    conn.Open();
                    var user = conn.QueryFirstOrDefault<UserProfile>("SELECT * FROM USERPROFILES WHERE UNAME = @username", new { login.username });
                    if (user == null || user.Discontinue != 0 || user.PASSWORD != GlobalClass.Encrypt(login.password, GlobalClass.PasswordKey))
                        return new FunctionResponse { status = "401", result = "Invalid Username or Password." };

                    var fiscalYear = conn.QueryFirstOrDefault<FiscalYear>("SELECT * FROM PhiscalYear WHERE PhiscalID = @FiscalYear", new { login.FiscalYear });
                    if (fiscalYear == null)
                        return new FunctionResponse { status = "error", result = "Fiscal year '" + login.FiscalYear + "' not found." };

                    user.CompanyInfo = conn.QueryFirstOrDefault<Company>("SELECT TOP 1 * FROM COMPANY");
                    user.MenuRights = conn.Query<MenuRight>("SELECT * FROM MENURIGHTS WHERE UNAME = @username", new { login.username }).ToList();
                    user.userRights = ReadUserRights(conn, login.username);
                    user.PhiscalYearInfo = fiscalYear;
                    GlobalClass.CurFiscalYear = fiscalYear;
                    GlobalClass.CurWarehouse = user.userWarehouse;
                    GlobalClass.CurDivision = conn.QueryFirstOrDefault<TDivision>("SELECT * FROM DIVISION WHERE INITIAL = @DIVISION", new { GlobalClass.DIVISION });

                    if (PasswordValidator.CheckPasswordStrength(login.password) == "Weak")
                        return new FunctionResponse { status = "Weak Password", result = user };
                    if (conn.ExecuteScalar<int>("SELECT COUNT(*) FROM tbl_answer WHERE username = @username", new { login.username }) == 0)
                        return new FunctionResponse { status = "QsnAns", result = user };
                    return new FunctionResponse { status = "ok", result = user };
                }
            }
            catch (Exception ex)
            {
                return new FunctionResponse { status = "error", result = ex.GetBaseException().Message };
            }
        }
    }
}
