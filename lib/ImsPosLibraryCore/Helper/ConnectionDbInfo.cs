using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

namespace ImsPosLibraryCore.Helper
{
    /// <summary>
    /// The database the program talks to. ConnectionList holds the companies of the connections
    /// settings file (connections.json beside the program, a JSON list of ConnectionModel); the
    /// login picks one with SetConnectionString.
    /// </summary>
    public static class ConnectionDbInfo
    {
        public static string SettingsFile = Path.Combine(AppContext.BaseDirectory, "connections.json");
        public static string AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IMSPOS");

        public static string USER { get; set; }
        public static string PASSWORD { get; set; }
        public static string DIVISION { get; set; }
        public static ConnectionModel currentConnection { get; private set; }
        public static string ConnectionString { get; private set; }
        public static string SaConnectionString { get; private set; }

        private static List<ConnectionModel> _ConnectionList;
        public static List<ConnectionModel> ConnectionList
        {
            get { return _ConnectionList ?? (_ConnectionList = ReadConnectionList(SettingsFile)); }
        }

        /// <summary>The entries of a settings file; none where the file is missing or empty.</summary>
        public static List<ConnectionModel> ReadConnectionList(string file)
        {
            if (!File.Exists(file))
                return new List<ConnectionModel>();
            return JsonConvert.DeserializeObject<List<ConnectionModel>>(File.ReadAllText(file)) ?? new List<ConnectionModel>();
        }

        public static void SetConnectionString(ConnectionModel connection)
        {
            currentConnection = connection;
            DIVISION = connection.DIVISION;
            ConnectionString = GetConnectionString(connection.DBUSER, connection.DBPASSWORD);
            SaConnectionString = string.IsNullOrEmpty(connection.SAUSER) ? ConnectionString : GetConnectionString(connection.SAUSER, connection.SAPASSWORD);
        }

        /// <summary>The connection string of the company the login chose.</summary>
        public static string GetConnectionString()
        {
            return ConnectionString;
        }

        /// <summary>A connection string to the current company's database; with no user, Windows authentication.</summary>
        public static string GetConnectionString(string user, string password)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = currentConnection.SERVER,
                InitialCatalog = currentConnection.DATABASE,
                MultipleActiveResultSets = true
            };
            if (string.IsNullOrEmpty(user))
                builder.IntegratedSecurity = true;
            else
            {
                builder.UserID = user;
                builder.Password = password;
            }
            return builder.ConnectionString;
        }

        /// <summary>Opens the database once: "" when it answers, else the reason it did not.</summary>
        public static string CheckConnection()
        {
            try
            {
                using (var conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.GetBaseException().Message;
            }
        }
    }
}
