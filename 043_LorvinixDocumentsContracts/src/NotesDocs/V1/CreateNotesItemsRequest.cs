/*
 * A JSON request body submitting notes item revision data together with the client ids. Null
 * members are left out.
 */
using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public sealed class CreateNotesItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		/// <summary>
		/// The revision data to submit, written as "items".
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionData> Items { get; set; }
	}
}
