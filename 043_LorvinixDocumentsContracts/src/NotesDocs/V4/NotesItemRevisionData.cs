using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.Labels.V1;
using Lorvinix.Sync;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class NotesItemRevisionData : IHasEquivalence<NotesItemRevisionData>
    {
        public static readonly Guid NotesItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1");

        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        [JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
        public string DocumentId { get; set; }

        [JsonProperty("attachments", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<AttachmentPoint> AttachmentPoints { get; set; }

        [JsonProperty("userTitle", NullValueHandling = NullValueHandling.Ignore)]
        public string UserTitle { get; set; }

        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore)]
        public Color32? Color { get; set; }

        [DefaultValue(NotesItemMarkupKind.Highlight)]
        [JsonProperty("markupKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public NotesItemMarkupKind MarkupKind { get; set; }

        [JsonProperty("markupStyle", NullValueHandling = NullValueHandling.Ignore)]
        public string MarkupStyleName { get; set; }

        [JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset CreatedDate { get; set; }

        [JsonProperty("modified", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset ModifiedDate { get; set; }

        [JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
        public string ImportId { get; set; }

        [JsonProperty("level", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(0)]
        public int Level { get; set; }

        [DefaultValue(NotesItemIndicatorKind.Box)]
        [JsonProperty("indicatorKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public NotesItemIndicatorKind IndicatorKind { get; set; }

        [JsonProperty("labels", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<LabelData> Labels { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        [JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
        public JObject Extra { get; set; }


        public NotesItemRevisionData Clone()
        {
            return new NotesItemRevisionData
            {
                Id = Id,
                Revision = Revision,
                DocumentId = DocumentId,
                UserTitle = UserTitle,
                Content = Content,
                Color = Color,
                MarkupKind = MarkupKind,
                MarkupStyleName = MarkupStyleName,
                CreatedDate = CreatedDate,
                ModifiedDate = ModifiedDate,
                ImportId = ImportId,
                Level = Level,
                IndicatorKind = IndicatorKind,
                Labels = Labels,
                AttachmentPoints = AttachmentPoints == null ? null : AttachmentPoints.Select((attachmentPoint) => attachmentPoint.Clone()).ToReadOnlyCollection(),
                Tags = Tags,
                Extra = JsonUtility.Clone(Extra),
            };
        }

        public bool IsEquivalentTo(NotesItemRevisionData other)
        {
            return other != null &&
                    other.Id == Id &&
                    other.Revision == Revision &&
                    other.DocumentId == DocumentId &&
                    other.UserTitle == UserTitle &&
                    other.Content == Content &&
                    other.Color == Color &&
                    other.MarkupKind == MarkupKind &&
                    other.MarkupStyleName == MarkupStyleName &&
                    other.CreatedDate == CreatedDate &&
                    other.ModifiedDate == ModifiedDate &&
                    other.ImportId == ImportId &&
                    other.Level == Level &&
                    other.IndicatorKind == IndicatorKind &&
                    Equivalence.AreSequencesEquivalent(other.Labels, Labels) &&
                    Equivalence.AreSequencesEquivalent(other.AttachmentPoints, AttachmentPoints) &&
                    other.Tags.AreEqual(Tags) &&
                    JToken.DeepEquals(other.Extra, Extra);
        }

        public void Validate()
        {
            foreach (var attachment in ListUtility.EmptyIfNull(AttachmentPoints))
                attachment.Validate();

            if (ListUtility.EmptyIfNull(Tags).Where(x => x == null).CountIsAtLeast(1))
                throw new SyncItemException("Tags must not have any null entries");

            var groupedNameTuples = ListUtility.EmptyIfNull(Labels).GroupBy((labelData)=> labelData.Name);
            if (groupedNameTuples.Any(name => name.Count() > 1))
                throw new SyncItemException("Labels must have unique names.");

            foreach (var label in ListUtility.EmptyIfNull(Labels))
                label.Validate();
        }

        public int GetApproximateJsonByteCount()
        {
            // {"id":"1111111111111111111111111111111111111111111111111","rev":"1111111111111111111111111111111111111111111111111",
            const int constSize = 30 * 4 + 35 + 4;

            var count = constSize;
            if (DocumentId != null)
                count += 2 + 5 + 4 + DocumentId.Length;
            if (UserTitle != null)
                count += 2 + 9 + 4 + UserTitle.Length;
            if (Content != null)
                count += 2 + 7 + 4 + Content.Length;
            if (Color.HasValue)
                count += 20;
            if (MarkupKind != NotesItemMarkupKind.Highlight)
                count += 31;
            if (MarkupStyleName != null)
                count += 2 + 11 + 4 + MarkupStyleName.Length;
            if (ImportId != null)
                count += 2 + 8 + 4 + ImportId.Length;
            if (Level != 0)
                count += 2 + 5 + 5;
            if (IndicatorKind != NotesItemIndicatorKind.Box)
                count += 30;
            if (Labels != null)
                count += 2 + 6 + 4 + JsonUtility.ToJsonByteCount(Labels);
            if (Tags != null)
            {
                count += 2 + 4 + 5;
                count += Tags.Sum(tag => 2 + 1 + tag.Length);
            }

            count += (AttachmentPoints ?? Enumerable.Empty<AttachmentPoint>()).Sum(x => x.GetApproximateByteCount());

            return count;
        }
    }
}
#endif
