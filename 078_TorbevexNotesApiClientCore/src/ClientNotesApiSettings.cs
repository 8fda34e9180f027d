using Torbevex.NotesApi.Core;
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Settings for the client NotesApi service.
	/// </summary>
	public sealed class ClientNotesApiSettings
	{
		/// <summary>
		/// The client repository.
		/// </summary>
		public INotesClientRepository Repository { get; set; }

		/// <summary>
		/// The <see cref="INotesDigitalLibraryService"/>.
		/// </summary>
		public INotesDigitalLibraryService DigitalLibraryService { get; set; }

		/// <summary>
		/// The <see cref="NotesApiLocaleManager"/>.
		/// </summary>
		public NotesApiLocaleManager LocaleManager { get; set; }

		/// <summary>
		/// The <see cref="NotesApiClock"/>.
		/// </summary>
		public NotesApiClock Clock { get; set; }

		/// <summary>
		/// The <see cref="NotesApiCallerKind"/> for the caller of the API.
		/// </summary>
		public NotesApiCallerKind CallerKind { get; set; }

		/// <summary>
		/// The <see cref="LoggingService"/>.
		/// </summary>
		public LoggingService LoggingService { get; set; }
	}
}
