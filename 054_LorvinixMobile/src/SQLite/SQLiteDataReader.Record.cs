/*
 * Typed getters read the row of m_statements.Current, the statement the reader is on, by column
 * index; narrower types are cast from wider ones (byte and short from GetInt32, float from
 * GetDouble), and DateTime, decimal, char and text-form Guid values are parsed from GetString with
 * the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SQLitePCL;

namespace Lorvinix.Mobile.SQLite
{
	/// <summary>
	/// The rest of IDataReader: the reader's state and the typed getters over the current row.
	/// </summary>
	public sealed partial class SQLiteDataReader
	{
		sqlite3 m_db;
		/// <summary>
		/// Statements come from SQLiteConnector's lazy PrepareStatements, so each one is prepared
		/// and bound only when this enumerator moves to it.
		/// </summary>
		IEnumerator<sqlite3_stmt> m_statements;
		object[] m_parameterNamesAndValues;

		public int Depth => 0;

		/// <summary>
		/// Rows changed by the last finished insert, update or delete on the connection.
		/// </summary>
		public int RecordsAffected => SQLitePCL.raw.sqlite3_changes(m_db);

		public DataTable GetSchemaTable() => throw new NotSupportedException();

		/// <summary>
		/// In an unchecked context the cast keeps only the low bits, so a value outside the byte
		/// range wraps: 300 gives 44.
		/// </summary>
		public byte GetByte(int i) => (byte) GetInt32(i);

		public char GetChar(int i) => GetString(i)[0];

		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			var text = GetString(i) ?? "";
			// Copies at most length characters from fieldoffset and never past the end: "hello"
			// with offset 2 and length 10 copies "llo" and returns 3.
			int count = Math.Max(0, Math.Min(length, text.Length - (int) fieldoffset));
			text.CopyTo((int) fieldoffset, buffer, bufferoffset, count);
			return count;
		}

		public IDataReader GetData(int i) => throw new NotSupportedException();

		public string GetDataTypeName(int i) => raw.sqlite3_column_decltype(m_statements.Current, i);

		public DateTime GetDateTime(int i) => DateTime.Parse(GetString(i), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

		public decimal GetDecimal(int i) => decimal.Parse(GetString(i), NumberStyles.Float, CultureInfo.InvariantCulture);

		public double GetDouble(int i) => raw.sqlite3_column_double(m_statements.Current, i);

		public Type GetFieldType(int i)
		{
			// Follows the storage class of this row's value, not the declared column type, so a
			// NULL value gives object.
			int type = raw.sqlite3_column_type(m_statements.Current, i);
			return type == raw.SQLITE_INTEGER ? typeof(long) :
				type == raw.SQLITE_FLOAT ? typeof(double) :
				type == raw.SQLITE_BLOB ? typeof(byte[]) :
				type == raw.SQLITE_TEXT ? typeof(string) :
				typeof(object);
		}

		public float GetFloat(int i) => (float) GetDouble(i);

		/// <summary>
		/// A 16-byte blob or the text form.
		/// </summary>
		public Guid GetGuid(int i) => raw.sqlite3_column_type(m_statements.Current, i) == raw.SQLITE_BLOB ? new Guid(raw.sqlite3_column_blob(m_statements.Current, i)) : Guid.Parse(GetString(i));

		public short GetInt16(int i) => (short) GetInt32(i);

		public int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public object this[string name] => GetValue(GetOrdinal(name));
	}
}
