using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V2 {
  /// <summary>
  /// Serialized state of a notes upgrade. Members at their defaults are omitted from the JSON: a
  /// zero milestone, a false partial flag and null items, so reading an absent field yields those
  /// defaults.
  /// </summary>
  public sealed class NotesUpgradeData {
    /// <summary>
    /// A milestone value that can be used to determine the upgraded version of the user's notes.
    /// </summary>
    [JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public long Milestone { get; set; }

    /// <summary>
    /// When <see langword="true" /> this state indicates that only a portion of the
    /// individual note documents has been upgraded. More calls to <see cref="UpgradeAsync"/>
    /// are necessary in order to completely upgrade all the notes.
    /// </summary>
    [JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool IsPartial { get; set; }

    /// <summary>
    /// Contains information about the individual notes whose user note documents have been affected
    /// by the upgrade and that may need to be updated with the transformed note ids.
    /// </summary>
    [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
    public ReadOnlyCollection<NotesDocumentUpgradeData> Items { get; set; }
  }
}
