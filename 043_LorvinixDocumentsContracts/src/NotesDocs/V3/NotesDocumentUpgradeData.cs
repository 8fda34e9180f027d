/*
 * Lists, for one document, its revision number and the item revisions to upgrade. Id goes through
 * GuidLowerNoDashJsonConverter and is omitted when empty, while rev is always written, even when
 * it is zero.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;


namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class NotesDocumentUpgradeData
	{
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		[JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public Guid Id { get; set; }

		[JsonProperty("rev")]
		public long Revision { get; set; }

		[JsonProperty("upgradeItems", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesItemRevisionId> UpgradeItems { get; set; }
	}
}
