/*
 * Implements INotesDigitalLibraryService with fixed answers so the notes repository, API and sync
 * code can run without resources. It also builds the in-memory SQLite repository the notes tests
 * start from. RefuseRichText is its only setting. Resource versions and text ranges are echoed,
 * preferences and milestones are empty, and the two word-number lookups throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.Data;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;

namespace Torbevex.Notes.Tests
{
	// The host's digital-library service as the notes stack needs it without resources: rich text is valid unless
	// refused, its plain text is the text between the tags.
	sealed class TestLibrary : INotesDigitalLibraryService
	{
		/// <summary>
		/// When true, ValidateRichTextXmlAsync fails with an invalid-request error, which
		/// NotesRulesTests uses to test the library check.
		/// </summary>
		public bool RefuseRichText { get; set; }

		public Task<ServiceResult> ValidateRichTextXmlAsync(string richTextXml, CancellationToken cancellationToken) =>
			Task.FromResult(RefuseRichText ? ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("bad rich text")) : ServiceResult.Success());
		/// <summary>
		/// Each tag becomes a space: "&lt;p&gt;Grace and peace&lt;/p&gt;" gives " Grace and peace
		/// ", the text ClientNotesTests searches.
		/// </summary>
		public Task<string> ConvertRichTextXmlToPlainTextAsync(string richTextXml, CancellationToken cancellationToken) => Task.FromResult(Regex.Replace(richTextXml, "<[^>]*>", " "));
		/// <summary>
		/// Every resource is reported at version "v1", in the order asked.
		/// </summary>
		public Task<IReadOnlyList<(string ResourceId, string Version)>> GetResourceVersionsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) => Task.FromResult<IReadOnlyList<(string, string)>>(resourceIds.Select(x => (x, "v1")).ToList());
		public Task<DataTypePreferences> GetDataTypePreferencesAsync(CancellationToken cancellationToken) => Task.FromResult(new DataTypePreferences { BibleDataTypes = new string[0], BibleBooks = new int[0] });
		public Task<IReadOnlyList<ReferenceMilestone>> GetReferenceMilestonesAsync(string reference, CancellationToken cancellationToken) => Task.FromResult<IReadOnlyList<ReferenceMilestone>>(new ReferenceMilestone[0]);
		public Task<byte[]> GetReferenceSortKeyAsync(string reference, IReadOnlyList<string> bibleDataTypes, CancellationToken cancellationToken) => Task.FromResult(new byte[0]);
		/// <summary>
		/// Each request succeeds and echoes its own offset and length, one result per request in
		/// order.
		/// </summary>
		public Task<ServiceResult<IReadOnlyList<ServiceResult<TextRangeResponse>>>> GetTextRangeBatchAsync(IReadOnlyList<TextRangeRequest> requests, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success<IReadOnlyList<ServiceResult<TextRangeResponse>>>(requests.Select(x => ServiceResult.Success(new TextRangeResponse { IndexedOffset = x.IndexedOffset, IndexedLength = x.IndexedLength })).ToList()));
		public Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetWordNumberCorporaAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) => Task.FromResult<IReadOnlyDictionary<string, IReadOnlyList<string>>>(new Dictionary<string, IReadOnlyList<string>>());
		public WordNumberSet TryLoadWordNumberSet(byte[] data) => WordNumberSet.TryLoad(data);
		/// <summary>
		/// Calls that need word numbers for text ranges, or text ranges for word numbers, throw
		/// here.
		/// </summary>
		public Task<IReadOnlyList<WordNumberSet>> GetWordNumbersForTextRangesAsync(IReadOnlyList<(string ResourceId, string Version, int Offset, int Length)> textRanges, CancellationToken cancellationToken) => throw new NotSupportedException();
		public Task<IReadOnlyList<IReadOnlyList<(int, int)>>> GetTextRangesForWordNumbersAsync(string resourceId, string resourceVersion, IReadOnlyList<WordNumberSet> wordNumberSets, CancellationToken cancellationToken) => throw new NotSupportedException();

		// A notes database in memory, created as the program creates it, and a repository of user 5 over it.
		public static (SqliteNotesClientRepository Repository, Func<DbConnector> Open) CreateRepository(TestLibrary library = null)
		{
			// One connection holds the database, since SQLite drops an in-memory database when its
			// connection closes.
			var connection = new SQLiteConnection("Data Source=:memory:");
			// Every connector wraps that one connection, opening it on demand. NoDispose is set so
			// the using blocks in the tests are not meant to end the connection.
			DbConnector open() => DbConnector.Create(connection, new DbConnectorSettings { AutoOpen = true, NoDispose = true });
			// Creates the schema before the repository uses the connection.
			using (var connector = open())
				SqliteNotesClientRepository.CreateDatabase(connector);
			// The repository belongs to user 5 and gets the given library, or a new TestLibrary;
			// the same open function is returned so tests can query its tables.
			return (new SqliteNotesClientRepository(new SqliteNotesClientRepositorySettings { OpenConnector = open, UserId = 5, DigitalLibraryService = library ?? new TestLibrary() }), open);
		}
	}
}
