/*
 * Each member forwards to the SQLitePCL.raw member of the same name; the constants copy the result
 * and type codes, and the string and blob calls turn SQLitePCLRaw 2.x's UTF-8 and span results
 * into string and byte[].
 */
using System.Text;

namespace Lorvinix.Mobile.SQLite
{
	/// <summary>
	/// The SQLitePCLRaw 1.x calls that SQLiteDataReader makes, handed on to SQLitePCLRaw 2.x: strings come back as
	/// strings and blobs as arrays, as 1.x returned them. Being in this namespace, it is found before SQLitePCL.raw.
	/// </summary>
	internal static class raw
	{
		public const int SQLITE_OK = SQLitePCL.raw.SQLITE_OK;
		public const int SQLITE_ROW = SQLitePCL.raw.SQLITE_ROW;
		public const int SQLITE_DONE = SQLitePCL.raw.SQLITE_DONE;
		public const int SQLITE_INTEGER = SQLitePCL.raw.SQLITE_INTEGER;
		public const int SQLITE_FLOAT = SQLitePCL.raw.SQLITE_FLOAT;
		public const int SQLITE_TEXT = SQLitePCL.raw.SQLITE_TEXT;
		public const int SQLITE_BLOB = SQLitePCL.raw.SQLITE_BLOB;
		public const int SQLITE_NULL = SQLitePCL.raw.SQLITE_NULL;

		/// <summary>
		/// Gives SQLITE_ROW while another row is ready and SQLITE_DONE once the statement has run
		/// to its end.
		/// </summary>
		public static int sqlite3_step(SQLitePCL.sqlite3_stmt stmt) => SQLitePCL.raw.sqlite3_step(stmt);

		public static string sqlite3_errmsg(SQLitePCL.sqlite3 db) => SQLitePCL.raw.sqlite3_errmsg(db).utf8_to_string();

		public static int sqlite3_column_count(SQLitePCL.sqlite3_stmt stmt) => SQLitePCL.raw.sqlite3_column_count(stmt);

		public static int sqlite3_column_type(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_type(stmt, index);

		public static int sqlite3_column_int(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_int(stmt, index);

		public static long sqlite3_column_int64(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_int64(stmt, index);

		public static double sqlite3_column_double(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_double(stmt, index);

		public static string sqlite3_column_name(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_name(stmt, index).utf8_to_string();

		/// <summary>
		/// The type written in the table's declaration; a column that is an expression has none in
		/// SQLite.
		/// </summary>
		public static string sqlite3_column_decltype(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_decltype(stmt, index).utf8_to_string();

		/// <summary>
		/// SQLite converts a numeric value to its text form here, which lets GetColumn convert it
		/// to other types.
		/// </summary>
		public static string sqlite3_column_text(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_text(stmt, index).utf8_to_string();

		/// <summary>
		/// ToArray copies the bytes, which SQLite keeps valid only until the statement steps again
		/// or is finalized.
		/// </summary>
		public static byte[] sqlite3_column_blob(SQLitePCL.sqlite3_stmt stmt, int index) => SQLitePCL.raw.sqlite3_column_blob(stmt, index).ToArray();
	}
}
