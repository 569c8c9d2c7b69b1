/*
 * Declares the attributes that mark table columns (primary key, auto-increment, index, ignore,
 * maximum length and collation) and a prepared insert command. The insert command keeps its
 * connection and hands its statement back to that connection when disposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

using MonoTouch.Foundation;

namespace SQLite
{
	public class PrimaryKeyAttribute : Attribute
	{
	}
	
	public class AutoIncrementAttribute : Attribute
	{
	}
	
	public class IndexedAttribute : Attribute
	{
	}
	
	public class IgnoreAttribute : Attribute
	{
	}
	
	/// <summary>
	/// Stores the given length unchanged; no range is checked here.
	/// </summary>
	public class MaxLengthAttribute : Attribute
	{
		public MaxLengthAttribute(int length)
		{
			Value = length;
		}
		
		public int Value { get; private set; }
	}
	
	public class CollationAttribute: Attribute
	{
		public CollationAttribute (string collation)
		{
			Value = collation;
		}
		
		public string Value { get; private set; }
	}
	public class PreparedSqlLiteInsertCommand : IDisposable
	{
		internal PreparedSqlLiteInsertCommand (SQLiteConnection conn)
		{
			Connection = conn;
		}
		
		public bool Initialized {
			set;
			get;
		}

		protected SQLiteConnection Connection {
			set;
			get;
		}
		
		public string CommandText {
			set;
			get;
		}
		
		protected IntPtr Statement
		{
			set;
			get;
		}
		
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
		
		/// <summary>
		/// After the first dispose sets Connection to null, any later call returns early, so the
		/// statement is finalized only once.
		/// </summary>
		private void Dispose (bool disposing)
		{
			if (Connection == null) {
				return;
			}
			
			if (disposing) {
				this.Connection.FinalizePreparedStatement (this);
				this.Connection = null;
			}
		}
	}
}
