/*
 * A JSON request body naming the notes item revisions to fetch, with client ids and a
 * partial-results flag. Nulls and a false flag are left out when written.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
	public sealed class GetNotesItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionId> Items { get; set; }

		/// <summary>
		/// The flag is written only when it is true. If it is absent, it reads back as false.
		/// </summary>
		[DefaultValue(false)]
		[JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool AllowPartial { get; set; }
	}
}
