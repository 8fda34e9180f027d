using System.ComponentModel;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class AttachmentPoint : IHasEquivalence<AttachmentPoint>
    {
        [DefaultValue(0)]
        [JsonProperty("kind", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public NotesItemKind Kind { get; set; }

        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        [JsonProperty("textRange", NullValueHandling = NullValueHandling.Ignore)]
        public string TextRange { get; set; }

        [JsonProperty("dataTypeName", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeName { get; set; }

        [JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
        public string DataTypeReference { get; set; }

        [JsonProperty("headword", NullValueHandling = NullValueHandling.Ignore)]
        public string Headword { get; set; }

        [JsonProperty("headwordLanguage", NullValueHandling = NullValueHandling.Ignore)]
        public string HeadwordLanguage { get; set; }

        public UniversalTextRangeDto UniversalTextRange { get; set; }
        
        public AttachmentPoint Clone()
        {
            return new AttachmentPoint
            {
                Kind = Kind,
                ResourceId = ResourceId,
                TextRange = TextRange,
                DataTypeName = DataTypeName,
                DataTypeReference = DataTypeReference,
                Headword = Headword,
                HeadwordLanguage = HeadwordLanguage,
                UniversalTextRange = UniversalTextRange != null ? UniversalTextRange.Clone() : null
            };
        }

        public bool IsEquivalentTo(AttachmentPoint other)
        {
            return other != null &&
                   other.Kind == Kind &&
                   other.ResourceId == ResourceId &&
                   other.TextRange == TextRange &&
                   other.DataTypeName == DataTypeName &&
                   other.DataTypeReference == DataTypeReference &&
                   other.Headword == Headword &&
                   other.HeadwordLanguage == HeadwordLanguage &&
                   Equivalence.AreEquivalent(other.UniversalTextRange, UniversalTextRange);
        }

        public void Validate()
        {
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
                throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(ResourceId));

            bool validKind;
            switch (Kind)
            {
                case NotesItemKind.TextRange:
                    validKind = ResourceId != null && TextRange != null && DataTypeName == null && DataTypeReference == null && HeadwordLanguage == null && Headword == null && UniversalTextRange == null;
                    break;
                case NotesItemKind.Reference:
                    validKind = DataTypeName != null && DataTypeReference != null && ResourceId == null && TextRange == null && HeadwordLanguage == null && Headword == null && UniversalTextRange == null;
                    break;
                case NotesItemKind.Headword:
                    validKind = Headword != null && HeadwordLanguage != null && ResourceId == null && TextRange == null && DataTypeName == null && DataTypeReference == null && UniversalTextRange == null;
                    break;
                case NotesItemKind.Wikipedia:
                    if (UniversalTextRange != null)
                    {
                        UniversalTextRange.Validate();
                        validKind = true;
                    }
                    else
                        validKind = false;
                    break;
                default:
                    // ReSharper disable once RedundantStringFormatCall
                    throw new SyncItemException("Unknown kind: {0}".FormatInvariant(Kind));
            };

            if (!validKind)
                // ReSharper disable once RedundantStringFormatCall
                throw new SyncItemException("The object's state is not consistent with its kind: {0}".FormatInvariant(Kind));
        }

        public int GetApproximateByteCount()
        {
            var count = 0;
            if (ResourceId != null)
                count += 2 + 4 + 10 + ResourceId.Length;
            if (TextRange != null)
                count += 2 + 4 + 9 + TextRange.Length;
            if (DataTypeName != null)
                count += 2 + 4 + 12 + DataTypeName.Length;
            if (DataTypeReference != null)
                count += 2 + 4 + 9 + DataTypeReference.Length;
            if (Headword != null)
                count += 2 + 4 + 8 + Headword.Length;
            if (HeadwordLanguage != null)
                count += 27;
            if (UniversalTextRange != null)
                count += Sytato.Utility.Json.JsonUtility.ToJsonByteCount(UniversalTextRange);
            return count;
        }
    }
}
#endif
