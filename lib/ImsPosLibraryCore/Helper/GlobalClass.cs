using Dapper;
using ImsPosLibraryCore.DataAccessLayer;
using ImsPosLibraryCore.Models;
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The state the whole program shares once a user has logged in: the connection strings, the
    /// user, company, division and fiscal year, and the helpers every screen calls.
    /// </summary>
    public static partial class GlobalClass
    {
        public const string AppName = "IMS POS";

        /// <summary>The key the login and user screens encrypt passwords with.</summary>
        public const string PasswordKey = "ENCRYPTION_KEY_PLACEHOLDER";

        public static string DataConnectionString { get; set; }
        public static string TConnectionString { get; set; }
        public static string DIVISION { get; set; }
        public static string DataOrigin { get; set; }
        public static UserProfiles CurUser { get; set; }
        public static Company company { get; set; }
        public static TDivision CurDivision { get; set; }
        public static FiscalYear CurFiscalYear { get; set; }

        /// <summary>Takes the connection and division that the login chose.</summary>
        public static void Initialize()
        {
            DataConnectionString = ConnectionDbInfo.ConnectionString;
            TConnectionString = ConnectionDbInfo.ConnectionString;
            DIVISION = ConnectionDbInfo.DIVISION;
        }

        /// <summary>
        /// Creates the tables of the login's security questions where the database lacks them,
        /// with the questions a user answers, those of the user settings and those of the product
        /// lists (the unit list's UNITS among them).
        /// </summary>
        public static void UpdateDatabase()
        {
            using (var conn = new SqlConnection(ConnectionDbInfo.SaConnectionString))
            {
                conn.Open();
                conn.Execute(@"
IF OBJECT_ID('questions') IS NULL
BEGIN
    CREATE TABLE questions (SN INT PRIMARY KEY, Question NVARCHAR(200) NOT NULL);
    INSERT INTO questions (SN, Question) VALUES
        (1, 'What is the name of your first school?'),
        (2, 'In which city were you born?'),
        (3, 'What is your mother''s maiden name?');
END
IF OBJECT_ID('tbl_answer') IS NULL
    CREATE TABLE tbl_answer (username NVARCHAR(50) NOT NULL, questionid INT NOT NULL, answer NVARCHAR(100) NOT NULL);");
                UserDataAccess.CreateRightsTables(conn);
                ProductSaveAndUpdate.EnsureTables(conn, null);
            }
        }

        /// <summary>
        /// Encrypts text with AES under a key and vector derived from the key string, and returns
        /// the cipher as upper-case hex: the same text and key always give the same result.
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(key));
                var plain = Encoding.UTF8.GetBytes(text ?? "");
                return Convert.ToHexString(aes.EncryptCbc(plain, aes.IV));
            }
        }

        /// <summary>A password as the USERPROFILES table keeps it: Encrypt under PasswordKey.</summary>
        public static string HexEncrypt(string text)
        {
            return Encrypt(text, PasswordKey);
        }
    }
}
