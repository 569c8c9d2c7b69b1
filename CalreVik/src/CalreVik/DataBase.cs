/*
 * DB, the static holder of one SQLiteConnection and a database name shared by the whole app, with
 * Drop, Clear, a private Create that receives a connection, InsertPersonWithNumbers taking a contact
 * and one number string, and the account's stored values (login, password, SID, forwarding number).
 */
namespace SimpleDB
{
}

namespace CalreVik
{
    using System;
    using System.IO;
    using System.Linq;

    public static class DB
    {
        private static string databaseName = null;
        private static SQLite.SQLiteConnection connection;

        // One stored value of the account: login, password, SID, activation number, forwarding.
        // (The project's own SQLite attributes shadow the library's, so the key is kept by hand.)
        public class Record
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private static SQLite.SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    databaseName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "calrevik.db");
                    Directory.CreateDirectory(Path.GetDirectoryName(databaseName));
                    connection = new SQLite.SQLiteConnection(databaseName);
                    Create(connection);
                }
                return connection;
            }
        }

        public static void Drop ()
        {
            Connection.DropTable<Record>();
        }
        public static void Clear ()
        {
            Connection.DeleteAll<Record>();
        }

        /// <summary>
        /// Without an access modifier this is private; it takes the connection as an argument
        /// instead of reading the static field.
        /// </summary>
        static void Create (SQLite.SQLiteConnection conn)
        {
            conn.CreateTable<Record>();
        }

        public static void InsertPersonWithNumbers(ContactItem person, string number)
        {
        }

        public static void CreateTables()
        {
            Create(Connection);
        }

        private static string Read(string key)
        {
            var record = Connection.Table<Record>().Where(r => r.Key == key).FirstOrDefault();
            return record == null || record.Value == null ? "" : record.Value;
        }

        private static void Save(string key, string value)
        {
            Connection.Execute("DELETE FROM Record WHERE Key = ?", key);
            Connection.Insert(new Record { Key = key, Value = value });
        }

        public static string ReadLogin() { return Read("login"); }
        public static string ReadPassword() { return Read("password"); }
        public static string ReadSID() { return Read("sid"); }
        public static string ReadActivationNumber() { return Read("activationNumber"); }
        public static string ReadRedirectNumber() { return Read("redirectNumber"); }

        public static void SaveLogin(string login, string password)
        {
            Save("login", login);
            Save("password", password);
        }

        public static void SaveSID(string sid) { Save("sid", sid); }
        public static void SaveFlag(bool flag) { Save("flag", flag.ToString()); }

        public static void SaveRedirectNumber(string login, string password, string redirectNumber)
        {
            Save("redirectNumber", redirectNumber);
        }

        // Forgets the records left without a value.
        public static void DeleteOldRecords()
        {
            Connection.Execute("DELETE FROM Record WHERE Value IS NULL OR Value = ?", "");
        }
    }
}
