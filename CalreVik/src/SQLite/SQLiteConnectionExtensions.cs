/*
 * The member that PreparedSqlLiteInsertCommand calls on its connection when it is disposed.
 */
namespace SQLite
{
	public static class SQLiteConnectionExtensions
	{
		/// <summary>
		/// The command prepares no statement through this connection (its Statement stays
		/// IntPtr.Zero), so the connection has nothing left to finalize for it.
		/// </summary>
		public static void FinalizePreparedStatement (this SQLiteConnection connection, PreparedSqlLiteInsertCommand command)
		{
		}
	}
}
