/*
 * Defines an exception that carries a SQLite3.Result code alongside the usual Exception data.
 */
using System;
using System.Linq.Expressions;

namespace SQLite
{
	public class SQLiteException : Exception
	{
		public SQLite3.Result Result { get; private set; }
	}
}
