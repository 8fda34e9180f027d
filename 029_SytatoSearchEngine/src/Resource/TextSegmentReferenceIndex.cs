/*
 * Base for indexes that map text segments to references of one data type, stored in a single table
 * named by the manager. The constructor reads the data type name back from the DataTypes catalog,
 * and DataType resolves it through DataTypeManager on each access. Subclasses supply how rows are
 * written (AddCore), how a stored reference is decoded (LoadReference) and the reference queries.
 * The shared lookups here decode rows with LoadReference and build each segment as (offset,
 * past-end minus offset).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine.Resource
{
	public abstract class TextSegmentReferenceIndex : TextSegmentIndex, IEquatable<TextSegmentReferenceIndex>
	{
		protected TextSegmentReferenceIndex(ObjectPool<IConnector> connectorPool, string tableName)
			: base(connectorPool, tableName)
		{
			// Needs the DataTypes row for this table to exist; AddReferenceIndex commits that row
			// before constructing the index.
			using (var connector = GetConnector())
				m_strDataTypeName = connector.ExecuteScalar<string>("select DataTypeName from DataTypes where TableName = @TableName;", "TableName", tableName);
		}

		internal void Add(IEnumerable<(TextSegment Segment, DataTypeReference Reference)> seqItems, IWorkState state)
		{
			AddCore(seqItems, state);
		}

		public DataType DataType
		{
			get { return DataTypeManager.Instance.DataTypes[DataTypeName]; }
		}

		public abstract ReadOnlyCollection<TextSegmentReferences> FindTextSegmentReferences(DataTypeReference refQuery, int nMaxResults);

		public abstract (DataTypeReference refPrior, DataTypeReference refNext) FindInsertPosition(DataTypeReference refInsert);

		/// <summary>
		/// Asks for at most one match and checks whether any came back.
		/// </summary>
		public virtual bool AnyTextSegments(DataTypeReference reference)
		{
			return FindTextSegmentReferences(reference, 1).Count != 0;
		}

		/// <summary>
		/// Returns segments whose start offset lies in [nStartOffset, nPastEndOffset), ordered by
		/// offset, with adjacent rows for the same segment merged into one entry. Rows (10,15,a),
		/// (10,15,b), (20,25,c) give two entries: offset 10, length 5 with a and b, and offset 20,
		/// length 5 with c. The first row is handled before the loop so that value is set inside
		/// it, and only consecutive rows merge, since ordering is by offset alone.
		/// </summary>
		public ReadOnlyCollection<TextSegmentReferences> FindTextSegmentReferences(int nStartOffset, int nPastEndOffset)
		{
			var textSegmentReferences = new List<TextSegmentReferences>();
			using (var connector = GetConnector())
			using (connector.OpenConnection())
			using (var reader = connector.ExecuteReader(InsertTableName(@"select TextSegmentOffset, TextSegmentPastEnd, Reference from ", @"
			where TextSegmentOffset >= @StartOffset and TextSegmentOffset < @PastEndOffset
			order by TextSegmentOffset;
			"), "StartOffset", nStartOffset, "PastEndOffset", nPastEndOffset))
			{
				// Resolved once here rather than per row, since DataType looks the type up by name
				// on every access.
				var dataType = DataType;

				if (reader.Read())
				{
					reader.GetValues(out int nTextSegmentOffset, out int nTextSegmentPastEndOffset);
					var segment = new TextSegment(nTextSegmentOffset, nTextSegmentPastEndOffset - nTextSegmentOffset);
					var reference = LoadReference(reader, 2, dataType);
					var value = new TextSegmentReferences(segment, reference);
					textSegmentReferences.Add(value);

					while (reader.Read())
					{
						reader.GetValues(out nTextSegmentOffset, out nTextSegmentPastEndOffset);
						segment = new TextSegment(nTextSegmentOffset, nTextSegmentPastEndOffset - nTextSegmentOffset);
						reference = LoadReference(reader, 2, dataType);
						if (segment == value.Start)
						{
							value.AddReference(reference);
						}
						else
						{
							value = new TextSegmentReferences(segment, reference);
							textSegmentReferences.Add(value);
						}
					}
				}
			}

			return textSegmentReferences.AsReadOnly();
		}

		/// <summary>
		/// Returns the cross references that contain the specified segment.
		/// </summary>
		/// <param name="segment">Segment to lookup.</param>
		/// <returns>a matching collection of cross references.</returns>
		public ReadOnlyCollection<DataTypeReference> FindReferences(TextSegment segment)
		{
			// Only rows whose offset and past-end both equal the segment's exactly are matched;
			// references come back in rowid order.
			var references = new List<DataTypeReference>();

			using (var connector = GetConnector())
			using (connector.OpenConnection())
			using (var reader = connector.ExecuteReader(InsertTableName(@"select Reference from ", @"
			where TextSegmentOffset = @TextSegmentOffset and TextSegmentPastEnd = @TextSegmentPastEnd
			order by rowid;
			"), "TextSegmentOffset", segment.Offset, "TextSegmentPastEnd", segment.Offset + segment.Length))
			{
				var dataType = DataType;
				while (reader.Read())
				{
					references.Add(LoadReference(reader, 0, dataType));
				}
			}

			return references.AsReadOnly();
		}

		/// <summary>
		/// Returns the reference supersets stored by this index, or null if this
		/// index doesn't allow enumeration.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> GetReferenceSupersets()
		{
			return GetReferenceSupersetsCore();
		}

		/// <summary>
		/// Verify index verifies that all the internal is valid in terms of
		/// this available references, internal table sort keys, and
		/// referenced segments in the actual milestone index.  Any error
		/// should result in an exception.  This method is usually for
		/// internal/diagnostic purposes only.
		/// </summary>
		public void VerifyIndex()
		{
			// Rows are ordered by offset and then past-end, so each segment need only be compared
			// with the previous one. A repeat of the same segment is allowed. A different segment
			// starting before the previous one ends throws: (0,10) then (5,12) fails because 5 < 0
			// + 10, while (10,15) after (0,10) passes.
			using (var connector = GetConnector())
			using (connector.OpenConnection())
			using (var reader = connector.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd, Reference from {0}
			order by TextSegmentOffset, TextSegmentPastEnd;
			")))
			{
				var dataType = DataType;
				var previousSegment = new TextSegment();
				while (reader.Read())
				{
					reader.GetValues(out int nOffset, out int nPastEndOffset);
					var nLength = nPastEndOffset - nOffset;
					DataTypeReference referenceQuery;
					try
					{
						referenceQuery = LoadReference(reader, 2, dataType);
					}
					catch (FormatException ex)
					{
						throw new InvalidOperationException(StringUtility.FormatInvariant(@"Couldn't load data type reference for (O = {0}, L = {1}).", nOffset, nLength), ex);
					}
					if (nLength <= 0)
						throw new InvalidOperationException(StringUtility.FormatInvariant(@"TextSegments must have non-zero length. (O = {0}, L = {1}); Ref = {2}", nOffset, nLength, referenceQuery));

					var segment = new TextSegment(nOffset, nLength);

					if ((previousSegment != segment) &&
						(nOffset < previousSegment.Offset + previousSegment.Length))
						throw new InvalidOperationException(StringUtility.FormatInvariant(@"This TextSegment overlaps with the previous TextSegment. (O = {0}, L = {1}), (O = {2}, L = {3}), Ref = {4}", previousSegment.Offset, previousSegment.Length, nOffset, nLength, referenceQuery));

					previousSegment = segment;
				}
			}
		}

		/// <summary>
		/// Returns a description of each gap between consecutive stored segments.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<string> CheckForGaps()
		{
			// Because this is an iterator, the connection opens only when enumeration starts and
			// stays open until enumeration ends or the enumerator is disposed.
			using (var conn = GetConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(InsertTableName(@"
			select TextSegmentOffset, TextSegmentPastEnd, Reference from {0}
			order by TextSegmentOffset, TextSegmentPastEnd;
			")))
			{
				var dt = DataType;
				var previousSegment = new TextSegment();
				while (reader.Read())
				{
					reader.GetValues(out int nOffset, out int nPastEndOffset);
					var nLength = nPastEndOffset - nOffset;
					DataTypeReference referenceQuery ;
					try
					{
						referenceQuery = LoadReference(reader, 2, dt);
					}
					catch (FormatException ex)
					{
						throw new InvalidOperationException(StringUtility.FormatInvariant(@"Couldn't load data type reference for (O = {0}, L = {1}).", nOffset, nLength), ex);
					}

					var segment = new TextSegment(nOffset, nLength);

					// check for a gap between this segment and the previous one
					if (previousSegment != segment &&
						nOffset > previousSegment.Offset + previousSegment.Length + 100 &&  // break in block (arbitrarily allow some tiny breaks)
						previousSegment.Offset != 0)  // don't check at the beginning since gutenberg has stuff.
					{
						// With a previous segment at offset 1000 and length 50 and a row at 1200,
						// 1200 exceeds 1150, so a length of 1200 - 1051 = 149 is reported with the
						// new row's reference.
						var gap = StringUtility.FormatInvariant(@"At {0} of length {1}.", referenceQuery, nOffset - (previousSegment.Offset + previousSegment.Length + 1));
						yield return gap;
					}
					previousSegment = segment;
				}
			}
		}

		public bool Equals(TextSegmentReferenceIndex other)
		{
			return base.Equals(other);
		}

		// should return null if this index doesn't allow enumeration.
		protected virtual ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore()
		{
			return null;
		}

		protected abstract void AddCore(IEnumerable<(TextSegment textSegment, DataTypeReference reference)> seqItems, IWorkState state);

		/// <summary>
		/// nField is the column holding Reference: 2 in the three-column queries here and 0 in
		/// FindReferences.
		/// </summary>
		protected abstract DataTypeReference LoadReference(IDataRecord record, int nField, DataType dt);

		protected string DataTypeName
		{
			get { return m_strDataTypeName; }
		}

		private readonly string m_strDataTypeName;
	}
}
