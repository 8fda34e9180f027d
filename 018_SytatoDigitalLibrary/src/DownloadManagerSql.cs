/*
 * Holds the SQL text for a SQLite store of download jobs: a one-column Info table for a schema
 * version and a Jobs table keyed by Name. The statements bind values through named parameters such
 * as @Name and @BitsId. A job is inserted by name, and SetJobBitsId attaches a BitsId to it.
 * Completion checks, completion marking and deletion then find the row through that BitsId.
 */
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary
{
	internal static class DownloadManagerSql
	{
		public const int CurrentVersion = 4;

		public const string CreateTables = "\r\n\t\t\tcreate table Info\r\n\t\t\t(\r\n\t\t\t\tVersion int not null\r\n\t\t\t);\r\n\r\n\t\t\tcreate table Jobs\r\n\t\t\t(\r\n\t\t\t\tName text not null primary key,\r\n\t\t\t\tUris text not null,\r\n\t\t\t\tDownloadFolder text not null,\r\n\t\t\t\tSize integer,\r\n\t\t\t\tProperties text not null,\r\n\t\t\t\tType int not null,\r\n\t\t\t\tPriority int not null,\r\n\t\t\t\tCompleted bit not null,\r\n\t\t\t\tBitsId text not null\r\n\t\t\t)\r\n\t\t\t";

		public const string SetInfo = @"insert into Info(Version) values(@Version);";

		public const string GetInfo = "select Version from Info;";

		public const string GetJobCount = "select count(*) from Jobs;";

		/// <summary>
		/// GetJobs, GetJobByName and GetJobByDownloadFolder return the same eight columns in the
		/// same order and leave out Completed, so one row reader can serve all three; changing one
		/// column list means changing all three.
		/// </summary>
		public const string GetJobs = "select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId " +
			"from Jobs;";

		public const string GetJobByName = "select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId " +
			"from Jobs where Name = @Name;";

		public const string GetJobByDownloadFolder = "select Name, Uris, DownloadFolder, Size, Properties, Type, Priority, BitsId " +
			"from Jobs where DownloadFolder = @DownloadFolder;";

		public const string DeleteJobByBitsId = @"delete from Jobs where BitsId = @BitsId;";

		/// <summary>
		/// Completed always starts at 0 and only SetJobCompleted sets it to 1. Because Name is the
		/// primary key, inserting a second job with an existing name fails.
		/// </summary>
		public const string InsertJob = "\r\n\t\t\tinsert into Jobs(Name, Uris, DownloadFolder, Size, Properties, Type, Priority, Completed, BitsId)\r\n\t\t\tvalues (@Name, @Uris, @DownloadFolder, @Size, @Properties, @Type, @Priority, 0, @BitsId);";

		public const string GetJobCompleted = "select Completed from Jobs where BitsId = @BitsId;";

		public const string SetJobCompleted = "update Jobs set Completed = 1 where BitsId = @BitsId;";

		public const string SetJobBitsId = "update Jobs set BitsId = @BitsId where Name = @Name;";

		public static string GetUpgradeSql(int nCurrentVersion)
		{
			return null;
		}
	}
}
