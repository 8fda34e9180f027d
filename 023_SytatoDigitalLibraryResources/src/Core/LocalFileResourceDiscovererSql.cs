/*
 * Holds the SQL for the discoverer's cache database. Info keeps the schema version, ResourceFiles
 * keeps one row per file path with its date, size, resource id and versions, and Licenses keeps
 * the license versions. GetUpgradeSql returns the step that moves an older schema forward.
 */
namespace Sytato.DigitalLibrary.Resources.Core
{
	internal static class LocalFileResourceDiscovererSql
	{
		/// <summary>
		/// A newly created database has this version stored through SetInfo; GetUpgradeSql's only
		/// step ends by setting Version to 4 as well.
		/// </summary>
		public const int CurrentVersion = 4;

		/// <summary>
		/// ResourceFiles relies on its FilePath primary key alone; no extra index is created, which
		/// matches the version-3 upgrade that drops ResourceFilesIndex.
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
				ExportedMetadataVersion text
			);

			create table Licenses
			(
				Version text,
				RemovedVersion text
			);
			";

		public const string SetInfo = "insert into Info(Version) values(@Version);";

		public const string GetInfo = "select Version from Info limit 1;";

		public const string GetFiles = "select FilePath, FileDate, FileSize, ResourceId, ResourceVersion, ExportedMetadataVersion from ResourceFiles;";

		/// <summary>
		/// The delete runs first so that inserting a path already present replaces its row instead
		/// of breaking the primary key.
		/// </summary>
		public const string InsertFile = @"
			delete from ResourceFiles where FilePath = @FilePath;
			insert into ResourceFiles(FilePath, FileDate, FileSize, ResourceId, ResourceVersion, ExportedMetadataVersion)
			values (@FilePath, @FileDate, @FileSize, @ResourceId, @ResourceVersion, @ExportedMetadataVersion);";

		public const string DeleteFile = "delete from ResourceFiles where FilePath = @FilePath;";

		public const string DeleteAllFiles = "delete from ResourceFiles;";

		/// <summary>
		/// Clearing the table first keeps Licenses to a single row, which GetLicensesVersions reads
		/// with limit 1.
		/// </summary>
		public const string SetLicensesVersions = @"
			delete from Licenses;
			insert into Licenses(Version, RemovedVersion) values(@Version, @RemovedVersion);";

		public const string GetLicensesVersions = "select Version, RemovedVersion from Licenses limit 1;";

		/// <summary>
		/// Only version 3 has an upgrade: it drops the index and stamps version 4. Any other
		/// version gets null, meaning this code has no step for it.
		/// </summary>
		public static string GetUpgradeSql( int nCurrentVersion )
		{
			switch( nCurrentVersion )
			{
				case 3:
					return @"
					drop index ResourceFilesIndex;

					update Info set Version = 4;";

				default:
					return null;
			}
		}
	}
}
