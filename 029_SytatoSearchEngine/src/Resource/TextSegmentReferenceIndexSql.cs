/*
 * Holds the SQLite statements for reference indexes. The DataTypes table names, for each data
 * type, an index type and a table. A data type table takes one of two shapes: binary, with a blob
 * reference and two blob sort keys bounding its span, or string, with a text reference. Templates
 * with {0} are formatted with the table name. Prefix and Suffix pairs are joined with the table
 * name placed between them. Range queries compare sort keys, and segment queries order by text
 * offset.
 */
namespace Sytato.SearchEngine.Resource
{
	internal static class TextSegmentReferenceIndexSql
	{
		/// <summary>
		/// DataTypeName is the primary key, so each data type has at most one table.
		/// </summary>
		internal const string CreateDataTypesTable = @"
			create table DataTypes (
				DataTypeName text primary key not null,
				IndexType text not null,
				TableName text unique not null
			);
			";

		/// <summary>
		/// The range queries compare these blobs the way SQLite compares blobs, byte by byte, so
		/// the keys must be encoded so that byte order matches reference order.
		/// </summary>
		internal const string CreateBinaryTable = @"
			create table {0} (
				TextSegmentOffset int not null,
				TextSegmentPastEnd int not null,
				Reference blob not null,
				ReferenceStartSortKey blob not null,
				ReferencePastEndSortKey blob not null
			);
		";

		/// <summary>
		/// The composite index on both sort keys matches the order used by the before, after, first
		/// and last queries.
		/// </summary>
		internal const string CreateBinaryIndexes = @"
			create index {0}_Segment on {0}(TextSegmentOffset);
			create index {0}_Reference on {0}(ReferenceStartSortKey, ReferencePastEndSortKey);
			";

		internal const string CreateStringTable = @"
			create table {0} (
				TextSegmentOffset int not null,
				TextSegmentPastEnd int not null,
				Reference text not null
			);
		";

		/// <summary>
		/// The segment index covers both offsets because GetReferencesForSegment matches on both.
		/// </summary>
		internal const string CreateStringIndexes = @"
			create index {0}_Segment on {0}(TextSegmentOffset, TextSegmentPastEnd);
			create index {0}_Reference on {0}(Reference);
		";

		internal const string GetDataType = "select DataTypeName, IndexType, TableName from DataTypes;";
		internal const string GetDataTypeByName = "select IndexType, TableName from DataTypes where DataTypeName = @DataTypeName;";
		internal const string GetDataTypeNameByTableName = "select DataTypeName from DataTypes where TableName = @TableName;";

		/// <summary>
		/// The second statement returns the new row's rowid.
		/// </summary>
		internal const string InsertDataType = @"
			insert into DataTypes(DataTypeName, IndexType, TableName) values(@DataTypeName, @IndexType, @TableName);
			select last_insert_rowid();
			";

		internal const string InsertSegmentReferenceBinary = @"
			insert into {0}(TextSegmentOffset, TextSegmentPastEnd, Reference, ReferenceStartSortKey, ReferencePastEndSortKey)
			values (@TextSegmentOffset, @TextSegmentPastEnd, @Reference, @ReferenceStartSortKey, @ReferencePastEndSortKey);
			";

		internal const string InsertSegmentReferenceString = @"
			insert into {0}(TextSegmentOffset, TextSegmentPastEnd, Reference)
			values (@TextSegmentOffset, @TextSegmentPastEnd, @Reference);
			";

		internal const string GetSortedSegments = @"
			select TextSegmentOffset, TextSegmentPastEnd, Reference from {0}
			order by TextSegmentOffset, TextSegmentPastEnd;
			";

		/// <summary>
		/// Ordering by rowid returns a segment's references in the order they were inserted.
		/// </summary>
		internal const string GetReferencesForSegmentPrefix = "select Reference from ";
		internal const string GetReferencesForSegmentSuffix = @"
			where TextSegmentOffset = @TextSegmentOffset and TextSegmentPastEnd = @TextSegmentPastEnd
			order by rowid;
			";

		/// <summary>
		/// Finds the previous span in (start, past-end) order. With rows (1,5), (2,3) and (2,6),
		/// and a target of (2,6), both (1,5) and (2,3) qualify, and the descending order returns
		/// (2,3).
		/// </summary>
		internal const string GetBeforeReferenceBinary = @"
			select Reference from {0}
			where (ReferenceStartSortKey < @ReferenceStartSortKey)
			or (ReferenceStartSortKey = @ReferenceStartSortKey and ReferencePastEndSortKey < @ReferencePastEndSortKey)
			order by ReferenceStartSortKey desc, ReferencePastEndSortKey desc
			limit 1;
			";
		/// <summary>
		/// The comparison is on the text value, so the order is the column's text collation.
		/// </summary>
		internal const string GetBeforeReferenceString = @"
			select Reference from {0}
			where Reference < @Reference
			order by Reference desc
			limit 1;
			";

		/// <summary>
		/// Finds the next span, mirroring GetBeforeReferenceBinary. With rows (2,3), (2,6) and
		/// (3,1), and a target of (2,3), the result is (2,6).
		/// </summary>
		internal const string GetAfterReferenceBinary = @"
			select Reference from {0}
			where (ReferenceStartSortKey > @ReferenceStartSortKey)
			or (ReferenceStartSortKey = @ReferenceStartSortKey and ReferencePastEndSortKey > @ReferencePastEndSortKey)
			order by ReferenceStartSortKey, ReferencePastEndSortKey
			limit 1;
			";
		internal const string GetAfterReferenceString = @"
			select Reference from {0}
			where Reference > @Reference
			order by Reference
			limit 1;
			";

		internal const string GetSubsetReferencesBinaryPrefix = "select Reference, TextSegmentOffset, TextSegmentPastEnd from ";
		/// <summary>
		/// Keeps rows whose span lies wholly inside the query span. For a query of (10,20), the row
		/// (12,18) is kept, (8,15) fails the start test, and (15,25) fails the past-end test.
		/// </summary>
		internal const string GetSubsetReferencesBinarySuffix = @"
			where ReferenceStartSortKey >= @ReferenceStartSortKey and ReferenceStartSortKey < @ReferencePastEndSortKey and
				ReferencePastEndSortKey > @ReferenceStartSortKey and ReferencePastEndSortKey <= @ReferencePastEndSortKey
			order by TextSegmentOffset;
			";

		internal const string GetNonIntersectingReferencesBinaryPrefix = "select TextSegmentOffset from ";
		/// <summary>
		/// Looks only at segments strictly between the two offsets. A span that only touches the
		/// query span, such as past-end 10 against a query start of 10, counts as not intersecting.
		/// The query returns at most one offset.
		/// </summary>
		internal const string GetNonIntersectingReferencesBinarySuffix = @"
			where TextSegmentOffset > @StartTextSegmentOffset and TextSegmentOffset < @EndTextSegmentOffset and
				(ReferenceStartSortKey >= @ReferencePastEndSortKey or ReferencePastEndSortKey <= @ReferenceStartSortKey)
			limit 1;
			";

		internal const string GetTextSegmentsPrefix = "select distinct TextSegmentOffset, TextSegmentPastEnd from ";
		/// <summary>
		/// Both offset bounds are exclusive, and the distinct keyword returns each segment once
		/// even when it carries several references.
		/// </summary>
		internal const string GetTextSegmentsSuffix = @"
			where TextSegmentOffset > @StartTextSegmentOffset and TextSegmentOffset < @EndTextSegmentOffset
			order by TextSegmentOffset;
			";

		internal const string GetReferencesString = @"
			select Reference, TextSegmentOffset, TextSegmentPastEnd from {0}
			where Reference = @Reference
			order by TextSegmentOffset;
			";

		internal const string GetPrefixedReferencesString = @"
			select Reference from {0}
			where Reference like @Reference
			limit 1;
			";

		/// <summary>
		/// Tests whether two spans overlap. For a query of (10,20), the row (5,11) overlaps, but
		/// (20,30) does not, because 20 &lt; 20 is false.
		/// </summary>
		internal const string GetIntersectReferencesBinary = @"
			select Reference, TextSegmentOffset, TextSegmentPastEnd from {0}
			where ReferenceStartSortKey < @ReferencePastEndSortKey and ReferencePastEndSortKey > @ReferenceStartSortKey
			order by TextSegmentOffset;
			";

		internal const string GetNarrowIntersectReferencesBinaryPrefix = "select Reference, TextSegmentOffset, TextSegmentPastEnd from ";
		/// <summary>
		/// A row must lie inside the narrow superset span and also overlap the query span. Both
		/// tests use the same rules as the subset and intersect queries.
		/// </summary>
		internal const string GetNarrowIntersectReferencesBinarySuffix = @"
			where ReferenceStartSortKey >= @NarrowSupersetStartSortKey and ReferenceStartSortKey < @NarrowSupersetPastEndSortKey and
				ReferencePastEndSortKey > @NarrowSupersetStartSortKey  and ReferencePastEndSortKey <= @NarrowSupersetPastEndSortKey and
				ReferenceStartSortKey < @ReferencePastEndSortKey and ReferencePastEndSortKey > @ReferenceStartSortKey
			order by TextSegmentOffset;
			";

		internal const string GetTextSegmentReferencesByOffsetPrefix = "select TextSegmentOffset, TextSegmentPastEnd, Reference from ";
		/// <summary>
		/// The offset range is half-open: a start of 0 and a past-end of 50 return segments
		/// starting at 0 through 49.
		/// </summary>
		internal const string GetTextSegmentReferencesByOffsetSuffix = @"
			where TextSegmentOffset >= @StartOffset and TextSegmentOffset < @PastEndOffset
			order by TextSegmentOffset;
			";

		/// <summary>
		/// Returns the lowest span by sort keys, or no row if the table is empty.
		/// </summary>
		internal const string GetFirstReferenceBinary = @"
			select Reference from {0}
			order by ReferenceStartSortKey, ReferencePastEndSortKey
			limit 1;
			";

		/// <summary>
		/// Returns the highest span by sort keys, or no row if the table is empty.
		/// </summary>
		internal const string GetLastReferenceBinary = @"
			select Reference from {0}
			order by ReferenceStartSortKey desc, ReferencePastEndSortKey desc
			limit 1;
			";

		/// <summary>
		/// Uses the same subset test as GetSubsetReferencesBinarySuffix, but returns only the
		/// lowest matching span.
		/// </summary>
		internal const string GetFirstSubsetReferenceBinary = @"
			select Reference from {0}
			where ReferenceStartSortKey >= @ReferenceStartSortKey and ReferenceStartSortKey < @ReferencePastEndSortKey and
				ReferencePastEndSortKey > @ReferenceStartSortKey and ReferencePastEndSortKey <= @ReferencePastEndSortKey
			order by ReferenceStartSortKey, ReferencePastEndSortKey
			limit 1;
			";

		/// <summary>
		/// Uses the same subset test, but returns only the highest matching span.
		/// </summary>
		internal const string GetLastSubsetReferenceBinary = @"
			select Reference from {0}
			where ReferenceStartSortKey >= @ReferenceStartSortKey and ReferenceStartSortKey < @ReferencePastEndSortKey and
				ReferencePastEndSortKey > @ReferenceStartSortKey and ReferencePastEndSortKey <= @ReferencePastEndSortKey
			order by ReferenceStartSortKey desc, ReferencePastEndSortKey desc
			limit 1;
			";
	}
}
