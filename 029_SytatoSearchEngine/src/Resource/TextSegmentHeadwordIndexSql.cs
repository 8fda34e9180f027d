/*
 * Holds the SQLite statements for a headword index. The Headwords table maps each language to its
 * own table, and {0} in the other templates stands for that table's name. Each row ties a text
 * segment, given by its start offset and past-end offset, to a headword and to the key that
 * lookups match on. Most reads return rows ordered by segment offset, so results come back in text
 * order.
 */
namespace Sytato.SearchEngine.Resource
{
	internal static class TextSegmentHeadwordIndexSql
	{
		/// <summary>
		/// Language is the primary key, so each language has at most one table. TableName is
		/// unique, so a table belongs to only one language.
		/// </summary>
		internal const string CreateHeadwordsTable = @"
			create table Headwords (
				Language text not null primary key,
				TableName text unique not null
			);
		";

		internal const string CreateHeadwordTable = @"
			create table {0} (
				TextSegmentOffset int not null,
				TextSegmentPastEnd int not null,
				Headword text not null,
				HeadwordKey text not null
			);
		";

		/// <summary>
		/// This string holds two statements. The segment index serves the queries that filter or
		/// order by offset, and the key index serves the equality and LIKE lookups on HeadwordKey.
		/// </summary>
		internal const string CreateHeadwordIndexes = @"
			create index {0}_Segment on {0}(TextSegmentOffset);
			create index {0}_HeadwordKey on {0}(HeadwordKey);
		";

		internal const string GetHeadwordTables = "select Language, TableName from Headwords;";
		internal const string GetTableNameByLanguage = "select TableName from Headwords where Language = @Language;";
		internal const string GetLanguageByTableName = "select Language from Headwords where TableName = @TableName;";

		/// <summary>
		/// The second statement returns the rowid of the row just inserted, so a single command
		/// both registers the table and yields its id.
		/// </summary>
		internal const string InsertHeadwordTable = @"
			insert into Headwords(Language, TableName) values(@Language, @TableName);
			select last_insert_rowid();
			";

		internal const string InsertSegmentHeadword = @"
			insert into {0}(TextSegmentOffset, TextSegmentPastEnd, Headword, HeadwordKey)
			values (@TextSegmentOffset, @TextSegmentPastEnd, @Headword, @HeadwordKey);
			";

		internal const string GetSegmentsForHeadword = @"
			select TextSegmentOffset, TextSegmentPastEnd, Headword from {0}
			where HeadwordKey = @HeadwordKey
			order by TextSegmentOffset;
			";

		/// <summary>
		/// The caller supplies the LIKE pattern. Because the escape character is a backslash, a
		/// literal % or _ in the key must be written \% or \_. A prefix search for ab is passed as
		/// ab%.
		/// </summary>
		internal const string GetSegmentsForHeadwordPrefix = @"
			select TextSegmentOffset, TextSegmentPastEnd, Headword from {0}
			where HeadwordKey like @HeadwordKey escape '\'
			order by TextSegmentOffset;
			";

		/// <summary>
		/// The distinct keyword returns each headword spelling once, however many segments carry
		/// it.
		/// </summary>
		internal const string GetHeadwordsMatchingPrefix = @"
			select distinct Headword from {0}
			where HeadwordKey like @HeadwordKey escape '\';
			";

		/// <summary>
		/// A segment is matched by its exact range, so both offsets must equal those stored when
		/// the row was inserted.
		/// </summary>
		internal const string GetHeadwordsForSegment = @"
			select Headword from {0}
			where TextSegmentOffset = @TextSegmentOffset and TextSegmentPastEnd = @TextSegmentPastEnd;
			";

		/// <summary>
		/// Segments that share a start offset are ordered by their past-end offset, which gives a
		/// fixed order.
		/// </summary>
		internal const string GetSortedSegments = @"
			select TextSegmentOffset, TextSegmentPastEnd, Headword, HeadwordKey from {0}
			order by TextSegmentOffset, TextSegmentPastEnd;
			";

		/// <summary>
		/// The range is half-open. With StartOffset 100 and PastEndOffset 200, rows starting at 100
		/// through 199 are returned wherever they end, and a row starting at 200 is left out.
		/// </summary>
		internal const string GetTextSegmentHeadwordsByOffset = @"select TextSegmentOffset, TextSegmentPastEnd, Headword from {0}
			where TextSegmentOffset >= @StartOffset and TextSegmentOffset < @PastEndOffset
			order by TextSegmentOffset;
			";
	}
}
