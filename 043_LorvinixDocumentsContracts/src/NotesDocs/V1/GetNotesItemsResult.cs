/*
 * A JSON response body returning notes item revision data as "items", omitted when null.
 */
using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public sealed class GetNotesItemsResult
	{
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionData> Items { get; set; }
	}
}
