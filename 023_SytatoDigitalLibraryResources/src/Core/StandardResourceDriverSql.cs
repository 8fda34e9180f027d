/*
 * Holds the SQL for the standard driver's cache database: schema version in Info, one cached entry
 * per resource file in ResourceFiles and license versions in Licenses.
 */
namespace Sytato.DigitalLibrary.Resources.Core
{
	internal static class StandardResourceDriverSql
	{
		public const int CurrentVersion = 3;

		/// <summary>
		/// ResourceFilesIndex covers exactly the three columns that GetFile filters on.
		/// </summary>
		public const string CreateTables = @"
			create table Info
			(
				Version int not null
			);

			create table ResourceFiles
			(
				FilePath text primary key not null,
				FileDate text not null,
				FileSize integer not null,
				ResourceId text,
				ResourceVersion text,
				ResourceFiles text
			);

			create index ResourceFilesIndex on ResourceFiles(FilePath, FileDate, FileSize);

			create table Licenses
			(
				Version text,
				RemovedVersion text
			);
			";

		public const string SetInfo = "insert into Info(Version) values(@Version);";

		public const string GetInfo = "select Version from Info limit 1;";

		/// <summary>
		/// An entry counts only when path, date and size all match, so a file whose date or size
		/// changed gets no row and must be read again.
		/// </summary>
		public const string GetFile = @"
			select ResourceId, ResourceVersion, ResourceFiles
			from ResourceFiles
			where FilePath = @FilePath and FileDate = @FileDate and FileSize = @FileSize
			limit 1;";

		/// <summary>
		/// Deleting by path before inserting turns this into a replace, even when the file's date
		/// or size differ from the old row.
		/// </summary>
		public const string InsertFile = @"
			delete from ResourceFiles where FilePath = @FilePath;
			insert into ResourceFiles(FilePath, FileDate, FileSize, ResourceId, ResourceVersion, ResourceFiles)
			values (@FilePath, @FileDate, @FileSize, @ResourceId, @ResourceVersion, @ResourceFiles);";

		public const string SetLicensesVersions = @"
			delete from Licenses;
			insert into Licenses(Version, RemovedVersion) values(@Version, @RemovedVersion);";

		public const string GetLicensesVersions = "select Version, RemovedVersion from Licenses limit 1;";

		/// <summary>
		/// Always null: no schema version has an upgrade step here.
		/// </summary>
		public static string GetUpgradeSql( int nCurrentVersion )
		{
			return null;
		}
	}
}
