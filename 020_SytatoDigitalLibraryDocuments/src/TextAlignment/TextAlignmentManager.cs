using System;
using System.IO;

using Sytato.Utility.Data;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.Documents.TextAlignment
{
	/// <summary>
	/// Provides functionality to manage text alignment documents.
	/// </summary>
	public sealed class TextAlignmentManager : DocumentKindManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextAlignmentManager"/> class.
		/// </summary>
		/// <param name="documentManager">The document manager where this manager lives.</param>
		public TextAlignmentManager(DocumentManager documentManager)
		{
			if (documentManager == null)
				throw new ArgumentNullException("documentManager");

			m_strTextAlignmentManagerFolder = Path.Combine(documentManager.DocumentManagerFolder, "TextAlignment");
			// The folder has to exist before the database file is created inside it;
			// CreateDirectory does nothing when the folder already exists.
			Directory.CreateDirectory(m_strTextAlignmentManagerFolder);

			// The first callback upgrades an existing database file and the second builds a new
			// one, stamping it with SchemaVersion so later upgrades start from that number.
			m_db = SQLiteUtility.CreateLocalFileDatabase(
				Path.Combine(m_strTextAlignmentManagerFolder, "TextAlignment.db"),
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, TextAlignmentManagerSql.SchemaVersion,
					TextAlignmentManagerSql.GetInfo, TextAlignmentManagerSql.GetUpgradeSql),
				conn => conn.ExecuteNonQuery(TextAlignmentManagerSql.CreateDatabase,
					"Version", TextAlignmentManagerSql.SchemaVersion));

			// This is assigned only after the folder and database are set up, so a failure there
			// leaves it unset.
			m_documentManager = documentManager;
		}

		/// <summary>
		/// Gets the kind of document this manager manages.
		/// </summary>
		/// <value>The kind of document this manager manages.</value>
		public DocumentKind DocumentKind
		{
			get { return TextAlignmentDocument.DocumentKind; }
		}

		/// <summary>
		/// Creates the managed document.
		/// </summary>
		/// <param name="info">The information about the document being created.</param>
		/// <returns>The document.</returns>
		public override Document CreateDocument(DocumentInfo info)
		{
			return new TextAlignmentDocument(info);
		}

		static class TextAlignmentManagerSql
		{
			public const string GetInfo = @"select Version from Info;";

			public const string CreateDatabase = @"
create table Info (
	Version int not null
);

create table TextAlignment (
	Id integer primary key autoincrement,
	SyncState int not null,
	SyncDate text
);

insert into Info (Version) values (@Version);
";

			/// <summary>
			/// Raising this requires a matching case in GetUpgradeSql for each older version.
			/// </summary>
			public const int SchemaVersion = 1;

			public static string GetUpgradeSql(int nCurrentVersion)
			{
				switch (nCurrentVersion)
				{
					// With SchemaVersion at 1 there is no upgrade step, so every version yields
					// null, and it is left to UpgradeDatabase how a null script is handled.
					default:
						return null;
				}
			}
		}

		readonly string m_strTextAlignmentManagerFolder;
		readonly DocumentManager m_documentManager;
		readonly LocalFileDatabase m_db;
	}
}
