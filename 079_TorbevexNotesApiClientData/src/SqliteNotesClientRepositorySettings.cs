using System;
using Torbevex.Data;
using Torbevex.NotesApi.Core;
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Settings for <see cref="SqliteNotesClientRepository"/>.
	/// </summary>
	public sealed class SqliteNotesClientRepositorySettings
	{
		/// <summary>
		/// Opens the database connector.
		/// </summary>
		public Func<DbConnector> OpenConnector { get; set; }

		/// <summary>
		/// Invoked when the repository is disposed.
		/// </summary>
		public Action WhenDisposed { get; set; }

		/// <summary>
		/// The user id. May be null for anonymous users.
		/// </summary>
		public int? UserId { get; set; }

		/// <summary>
		/// The Digital Library service.
		/// </summary>
		public INotesDigitalLibraryService DigitalLibraryService { get; set; }

		/// <summary>
		/// The logging service.
		/// </summary>
		public LoggingService LoggingService { get; set; }
	}
}
