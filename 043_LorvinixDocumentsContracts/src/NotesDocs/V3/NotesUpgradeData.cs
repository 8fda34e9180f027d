/*
 * Upgrade data for one milestone: a partial flag and per-document items. A zero milestone, a false
 * flag and a null list are left out of the JSON.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class NotesUpgradeData
	{
		[JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long Milestone { get; set; }

		[JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsPartial { get; set; }
		
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesDocumentUpgradeData> Items { get; set; }
	}
}
