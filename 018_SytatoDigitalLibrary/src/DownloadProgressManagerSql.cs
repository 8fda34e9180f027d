/*
 * SQL text for a progress table holding one row: CreateTables rebuilds it empty, SetProgress
 * replaces its row, and GetProgress reads it back.
 */
namespace Sytato.DigitalLibrary
{
	internal static class DownloadProgressManagerSql
	{
		#region Constants (4) 

		public const string CreateTables = @"
			drop table if exists Progress;

			create table Progress
			(
				Progress text not null,
				DownloadedFiles int not null,
				TotalFiles int not null primary key,
				DownloadedBytes long,
				TotalBytes long 
			)
			";

		public const string GetProgress = @"select Progress, DownloadedFiles, TotalFiles, DownloadedBytes, TotalBytes from Progress;";

		/// <summary>
		/// Deleting first leaves at most one row, so the TotalFiles primary key cannot clash with
		/// an earlier save.
		/// </summary>
		public const string SetProgress = @"
			delete from Progress;

			insert into Progress(Progress, DownloadedFiles, TotalFiles, DownloadedBytes, TotalBytes)
			values (@Progress, @DownloadedFiles, @TotalFiles, @DownloadedBytes, @TotalBytes);
			";
		#endregion
	}
}
