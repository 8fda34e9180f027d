/*
 * Holds the version constants and Info table statements for text segment indexes, plus neighbour
 * lookups that run on any table named by {0} that has a TextSegmentOffset column. Info records a
 * version number and a driver metadata version string.
 */
namespace Sytato.SearchEngine.Resource
{
	internal static class TextSegmentIndexSql
	{
		internal const int CurrentVersion = 5;

		internal const int UpdatedHebrewFoldingVersion = 4;
		internal const int OldHebrewFoldingVersion = 3;

		internal const string CreateInfoTable = @"
			create table Info (
				Version integer not null,
				DriverMetadataVersion text not null
			);";

		internal const string InsertInfo = @"
			insert into Info(Version, DriverMetadataVersion)
			values (@Version, @DriverMetadataVersion);";

		/// <summary>
		/// The limit 1 reads a single row even if more than one Info row exists.
		/// </summary>
		internal const string GetInfo = "select Version, DriverMetadataVersion from Info limit 1;";

		/// <summary>
		/// Returns the closest segment starting at or before the offset, but that segment may end
		/// before the offset. For example, with segments [0,10) and [20,30), offset 15 returns
		/// [0,10), so the caller must compare the offset with TextSegmentPastEnd.
		/// </summary>
		internal const string GetSegmentContainingOffset = @"
			select TextSegmentOffset, TextSegmentPastEnd from {0}
			where TextSegmentOffset <= @Offset
			order by TextSegmentOffset desc
			limit 1;
			";

		internal const string GetBeforeTextSegment = @"
			select TextSegmentOffset, TextSegmentPastEnd from {0}
			where TextSegmentOffset < @Offset
			order by TextSegmentOffset desc
			limit 1;
			";

		internal const string GetAfterTextSegment = @"
			select TextSegmentOffset, TextSegmentPastEnd from {0}
			where TextSegmentOffset > @Offset
			order by TextSegmentOffset
			limit 1;
			";
	}
}
