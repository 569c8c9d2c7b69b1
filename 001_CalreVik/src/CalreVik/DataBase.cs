/*
 * Static holder of one SQLiteConnection and a database name shared by the whole app, with Drop,
 * Clear, a private Create that receives a connection, and InsertPersonWithNumbers taking a contact
 * and one number string.
 */
namespace CalreVik
{
    public static class DataBase
    {
        private static string databaseName = null;
        private static SQLite.SQLiteConnection connection;


       

        public static void Drop ()
        {
        }
        public static void Clear ()
        {
        }

        /// <summary>
        /// Without an access modifier this is private; it takes the connection as an argument
        /// instead of reading the static field.
        /// </summary>
        static void Create (SQLite.SQLiteConnection conn)
        {
        }

        public static void InsertPersonWithNumbers(ContactItem person, string number)
        {
        }
    }
}
