using System;
using System.Data;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.SearchEngine.Resource
{
	/// <summary>Base class for search indexes for text within a FutekiResource</summary>
	public abstract class TextSegmentIndex : IEquatable<TextSegmentIndex>
	{
		/// <summary>Creates a new instance</summary>
		protected TextSegmentIndex(ObjectPool<IConnector> connectorPool, string tableName)
		{
			m_connectorPool = connectorPool ?? throw new ArgumentNullException(nameof(connectorPool));
			m_tableName = tableName ?? throw new ArgumentNullException(nameof(tableName));

			using IConnector connector = GetConnector();
			// Borrows a connector only to read the connection string, which equality and hashing
			// depend on.
			ConnectionString = connector.Connection.ConnectionString;
		}

		/// <summary>Finds the two text segments that might surround an insert position based on an input offset</summary>
		/// <param name="nQueryOffset">The character offset into the resource database</param>
		/// <returns>The surrounding preceding and succeeding text segments</returns>
		public (TextSegment? previous, TextSegment? next) FindInsertPosition(int nQueryOffset)
		{
			using IConnector connector = GetConnector();
			// Both queries run on this one open connection.
			using var _ = connector.OpenConnection();
			TextSegment? textSegmentBefore = null;
			// Both comparisons are strict, so a segment starting exactly at the offset is in
			// neither result. For example, segments starting at 0, 10 and 20 with offset 10 give 0
			// and 20.
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd from {0}
			where TextSegmentOffset < @Offset
			order by TextSegmentOffset desc
			limit 1;
			"), "Offset", nQueryOffset))
			{
				if (reader.Read())
				{
					textSegmentBefore = TextSegment.FromOffsetAndPastEnd(reader.GetValues<int, int>());
				}
			}

			TextSegment? textSegmentAfter = null;
			using (IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd from {0}
			where TextSegmentOffset > @Offset
			order by TextSegmentOffset
			limit 1;
			"), "Offset", nQueryOffset))
			{
				if (reader.Read())
				{
					textSegmentAfter = TextSegment.FromOffsetAndPastEnd(reader.GetValues<int, int>());
				}
			}

			return (textSegmentBefore, textSegmentAfter);
		}

		/// <summary>Finds the text segment that contains the specified offset, if any.</summary>
		public TextSegment? FindTextSegmentContainingOffset(int nQueryOffset)
		{
			using IConnector connector = GetConnector();
			using var _ = connector.OpenConnection();
			using IDataReader reader = connector.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd from {0}
			where TextSegmentOffset <= @Offset
			order by TextSegmentOffset desc
			limit 1;
			"), "Offset", nQueryOffset);
			if (reader.Read())
			{
				reader.GetValues(out int segmentOffset, out int segmentPastEndOffset);
				// Takes the last segment starting at or before the offset, and the exclusive end
				// decides containment, so offset 15 lies outside (10, 5). The answer is correct
				// only while segments do not overlap, as VerifyIndex requires.
				if (segmentPastEndOffset > nQueryOffset)
				{
					int segmentLength = segmentPastEndOffset - segmentOffset;
					return new(segmentOffset, segmentLength);
				}
			}

			return null;
		}

		/// <summary>Returns a string that represents the text segment index</summary>
		public override string ToString() => m_tableName;

		/// <summary>Gets the database connection string for the index</summary>
		public string ConnectionString { get; }

		/// <summary>Tests whether two text segment index objects are equal to each other.</summary>
		/// <param name="other">The object to compare against.</param>
		/// <returns>True if equal</returns>
		public bool Equals(TextSegmentIndex other) => !(other is null) && ConnectionString == other.ConnectionString && m_tableName == other.m_tableName;

		/// <summary>Tests whether two text segment index objects are equal to each other.</summary>
		/// <param name="obj">The object to compare against.</param>
		/// <returns>True if equal</returns>
		public override bool Equals(object obj) => Equals(obj as TextSegmentIndex);

		/// <summary>Returns the hash code of the text segment index.</summary>
		public override int GetHashCode() => HashCodeUtility.CombineHashCodes(ConnectionString.GetHashCode(), m_tableName.GetHashCode());

		/// <summary>Returns true if left equals right</summary>
		public static bool operator ==(TextSegmentIndex left, TextSegmentIndex right) => ObjectImpl.OperatorEquality(left, right);

		/// <summary>Returns true if left does not equal right</summary>
		public static bool operator !=(TextSegmentIndex left, TextSegmentIndex right) => ObjectImpl.OperatorInequality(left, right);

		/// <summary>Format SQL string containing a '{0}' with the 'table name' as parameter.</summary>
		/// <param name="sql">SQL string containing a '{0}' with the 'table name' as parameter.</param>
		/// <returns>SQL string containing the name of the table.</returns>
		protected string InsertTableName(string sql) => StringUtility.FormatInvariant(sql, m_tableName);

		/// <summary>Inserts the name of the table between two specified strings.</summary>
		/// <param name="sqlPrefix">String that goes before the name of the table</param>
		/// <param name="sqlSuffix">String that goes after the name of the table</param>
		/// <returns>Concatenation of the sqlPrefix, the table name, and the sqlSuffix</returns>
		protected string InsertTableName(string sqlPrefix, string sqlSuffix) => sqlPrefix + m_tableName + sqlSuffix;

		/// <summary>Gets an IConnector object for the database.</summary>
		protected IConnector GetConnector() => m_connectorPool.BorrowObject();

		/// <summary>
		/// Equality, hashing and ToString depend on this name, together with ConnectionString.
		/// </summary>
		private readonly string m_tableName;
		/// <summary>
		/// Callers own each connector borrowed from this pool and dispose it with using.
		/// </summary>
		private readonly ObjectPool<IConnector> m_connectorPool;
	}
}
