// Stand-in for System.Data.SQLite's SQLiteDataReader: a reader of Mono's provider whose errors are
// reported as SQLiteException.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
	/// <summary>
	/// Forwards each member to a Mono SqliteDataReader; only Read, NextResult and GetSchemaTable
	/// turn a SqliteException into SQLiteException and report it to SQLiteLog, while the getters,
	/// indexers, Close and disposal let the inner reader's exceptions through unchanged.
	/// </summary>
	public sealed class SQLiteDataReader : DbDataReader
	{
		internal SQLiteDataReader(SqliteDataReader inner)
		{
			m_inner = inner;
		}

		public override bool Read() => SQLiteException.Wrap(m_inner.Read);
		public override bool NextResult() => SQLiteException.Wrap(m_inner.NextResult);
		public override void Close() => m_inner.Close();
		public override DataTable GetSchemaTable() => SQLiteException.Wrap(m_inner.GetSchemaTable);

		public override int Depth => m_inner.Depth;
		public override int FieldCount => m_inner.FieldCount;
		public override bool HasRows => m_inner.HasRows;
		public override bool IsClosed => m_inner.IsClosed;
		public override int RecordsAffected => m_inner.RecordsAffected;
		public override object this[int ordinal] => m_inner[ordinal];
		public override object this[string name] => m_inner[name];

		public override bool GetBoolean(int ordinal) => m_inner.GetBoolean(ordinal);
		public override byte GetByte(int ordinal) => m_inner.GetByte(ordinal);
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => m_inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		public override char GetChar(int ordinal) => m_inner.GetChar(ordinal);
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => m_inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		public override string GetDataTypeName(int ordinal) => m_inner.GetDataTypeName(ordinal);
		public override DateTime GetDateTime(int ordinal) => m_inner.GetDateTime(ordinal);
		public override decimal GetDecimal(int ordinal) => m_inner.GetDecimal(ordinal);
		public override double GetDouble(int ordinal) => m_inner.GetDouble(ordinal);
		public override IEnumerator GetEnumerator() => m_inner.GetEnumerator();
		public override Type GetFieldType(int ordinal) => m_inner.GetFieldType(ordinal);
		public override float GetFloat(int ordinal) => m_inner.GetFloat(ordinal);
		public override Guid GetGuid(int ordinal) => m_inner.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => m_inner.GetInt16(ordinal);
		public override int GetInt32(int ordinal) => m_inner.GetInt32(ordinal);
		public override long GetInt64(int ordinal) => m_inner.GetInt64(ordinal);
		public override string GetName(int ordinal) => m_inner.GetName(ordinal);
		public override int GetOrdinal(string name) => m_inner.GetOrdinal(name);
		public override string GetString(int ordinal) => m_inner.GetString(ordinal);
		public override object GetValue(int ordinal) => m_inner.GetValue(ordinal);
		public override int GetValues(object[] values) => m_inner.GetValues(values);
		public override bool IsDBNull(int ordinal) => m_inner.IsDBNull(ordinal);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_inner.Dispose();
			base.Dispose(disposing);
		}

		readonly SqliteDataReader m_inner;
	}
}
