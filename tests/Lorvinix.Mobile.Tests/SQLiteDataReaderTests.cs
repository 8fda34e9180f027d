/*
 * Tests SQLiteConnector and its data reader against a temporary database file. The constructor
 * creates a Notes table with one full row and one all-NULL row. It runs these as a two-statement
 * command, so the reader yields one empty result per statement and NextResult steps from the first
 * to the second. The tests read typed values by ordinal and name, and check errors and disposal.
 * Dispose closes the connector before deleting the file.
 */
using System;
using System.IO;
using Lorvinix.Mobile.SQLite;
using Xunit;

namespace Lorvinix.Mobile.Tests
{
	public sealed class SQLiteDataReaderTests : IDisposable
	{
		readonly string m_path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
		readonly SQLiteConnector m_connector;

		public SQLiteDataReaderTests()
		{
			m_connector = new SQLiteConnector(m_path);
			using (var reader = m_connector.ExecuteReader("CREATE TABLE Notes (Id INTEGER PRIMARY KEY, Title TEXT, Score REAL, Data BLOB); INSERT INTO Notes VALUES (1, 'one', 1.5, x'0102'), (2, NULL, NULL, NULL);"))
			{
				// CREATE gives an empty result, NextResult moves to the INSERT (also empty), and
				// there is no third result.
				Assert.False(reader.Read());
				Assert.True(reader.NextResult());
				Assert.False(reader.Read());
				Assert.False(reader.NextResult());
			}
		}

		public void Dispose()
		{
			m_connector.Dispose();
			File.Delete(m_path);
		}

		[Fact]
		public void ReadsRowsFromAFileByStorageClass()
		{
			// A second connector on the same file sees the rows the constructor committed.
			using (var connector = new SQLiteConnector(m_path))
			{
				// Parameters follow the SQL as name/value pairs, here binding @min to 1.
				var reader = connector.ExecuteReader("SELECT Id, Title, Score, Data FROM Notes WHERE Id >= @min ORDER BY Id", "@min", 1);
				Assert.True(reader.Read());
				// Values come back by storage class: INTEGER as long, TEXT as string, REAL as
				// double, BLOB as byte[].
				Assert.Equal(new object[] { 1L, "one", 1.5, new byte[] { 1, 2 } }, ReadValues(reader));
				Assert.Equal("one", reader["Title"]);
				Assert.Equal(2, reader.GetOrdinal("Score"));
				Assert.True(reader.Read());
				Assert.True(reader.IsDBNull(1));
				// SQL NULL is read back as null, not DBNull, though IsDBNull reports it.
				Assert.Equal(new object[] { 2L, null, null, null }, ReadValues(reader));
				Assert.False(reader.Read());
				reader.Dispose();
				Assert.True(reader.IsClosed);
			}
		}

		[Fact]
		public void FailedStepAndUnknownColumnThrow()
		{
			using (var reader = m_connector.ExecuteReader("INSERT INTO Notes (Id) VALUES (1)"))
				Assert.NotEqual(0, Assert.Throws<SQLiteConnectorException>(() => reader.Read()).ResultCode);
			using (var reader = m_connector.ExecuteReader("SELECT Id FROM Notes"))
			{
				Assert.True(reader.Read());
				// Column-name lookup is case-sensitive: "id" does not find "Id", and GetOrdinal
				// throws IndexOutOfRangeException.
				Assert.Throws<IndexOutOfRangeException>(() => reader.GetOrdinal("id"));
			}
		}

		[Fact]
		public void ClosedReaderCanBeDisposed()
		{
			// Disposing a reader that has already been closed must not throw.
			using (var reader = m_connector.ExecuteReader("SELECT Id FROM Notes"))
				reader.Close();
		}

		static object[] ReadValues(System.Data.IDataReader reader)
		{
			var values = new object[reader.FieldCount];
			reader.GetValues(values);
			return values;
		}
	}
}
