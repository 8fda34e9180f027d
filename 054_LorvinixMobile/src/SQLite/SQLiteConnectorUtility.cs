using System;
using SQLitePCL;

namespace Lorvinix.Mobile.SQLite
{
	internal static class SQLiteConnectorUtility
	{
		/// <summary>
		/// Reads the column of the current row as the given type: long, double, string or byte[] as SQLite stores
		/// them, other types converted from those. A null type gives null.
		/// </summary>
		public static object GetColumn(sqlite3_stmt stmt, int index, Type type)
		{
			if (type == null)
				return null;
			if (type == typeof(long))
				return raw.sqlite3_column_int64(stmt, index);
			if (type == typeof(double))
				return raw.sqlite3_column_double(stmt, index);
			if (type == typeof(string))
				return raw.sqlite3_column_text(stmt, index);
			if (type == typeof(byte[]))
				return raw.sqlite3_column_blob(stmt, index);
			return Convert.ChangeType(raw.sqlite3_column_text(stmt, index), type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
