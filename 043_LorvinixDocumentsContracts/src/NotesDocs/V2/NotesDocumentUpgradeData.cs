/*
 * Carries the JSON data for upgrading a notes document: its id, a numeric revision and the item
 * revisions involved.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V2 {
  public sealed class NotesDocumentUpgradeData {
    /// <summary>
    /// DefaultValueHandling.Ignore means Guid.Empty is never written.
    /// </summary>
    [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
    [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public Guid Id { get; set; }

    /// <summary>
    /// A long, not a Guid like the item ids' "rev", and always written.
    /// </summary>
    [JsonProperty("rev")]
    public long Revision { get; set; }

    [JsonProperty("upgradeItems", NullValueHandling = NullValueHandling.Ignore)]
    public ReadOnlyCollection<NotesItemRevisionId> UpgradeItems { get; set; }
  }
}
