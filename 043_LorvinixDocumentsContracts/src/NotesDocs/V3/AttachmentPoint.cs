/*
 * Describes where a note is attached, as one of several kinds that each use their own subset of
 * fields, and serializes to JSON with unset fields left out. Clone and IsEquivalentTo cover every
 * field. Validate throws SyncItemException unless the filled fields match Kind.
 * GetApproximateByteCount estimates the serialized size so that callers can sum it across
 * attachments.
 */
using System.ComponentModel;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class AttachmentPoint : IHasEquivalence<AttachmentPoint>
	{
		[JsonProperty("kind", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(0)]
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
			// The strings are immutable, so sharing them is harmless; only UniversalTextRange is
			// copied through its own Clone, and a null range stays null.
			return new AttachmentPoint
			{
				Kind = this.Kind,
				ResourceId = this.ResourceId,
				TextRange = this.TextRange,
				DataTypeName = DataTypeName,
				DataTypeReference = DataTypeReference,
				Headword = Headword,
				HeadwordLanguage = HeadwordLanguage,
				UniversalTextRange = UniversalTextRange?.Clone()
			};
		}

		public bool IsEquivalentTo(AttachmentPoint other)
		{
			return other != null
				&& other.Kind == this.Kind
				&& other.ResourceId == this.ResourceId
				&& other.TextRange == this.TextRange
				&& other.DataTypeName == this.DataTypeName
				&& other.DataTypeReference == this.DataTypeReference
				&& other.Headword == this.Headword
				&& other.HeadwordLanguage == this.HeadwordLanguage
				&& Equivalence.AreEquivalent(other.UniversalTextRange, this.UniversalTextRange);
		}

		public void Validate()
		{
			// The resource id is checked for every kind before the kind rules. A null id passes
			// here and is judged by the kind below.
			if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
				throw new SyncItemException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));
			bool valid;
			switch(this.Kind)
			{
			// A text range needs ResourceId and TextRange, with every other field unset.
			case NotesItemKind.TextRange:
				valid = this.ResourceId != null &&
					this.TextRange != null &&
					this.DataTypeName == null &&
					this.DataTypeReference == null &&
					this.HeadwordLanguage == null &&
					this.Headword == null &&
					this.UniversalTextRange == null;
				break;
			case NotesItemKind.Reference:
				valid = DataTypeName != null &&
					DataTypeReference != null &&
					this.ResourceId == null &&
					this.TextRange == null &&
					this.HeadwordLanguage == null &&
					this.Headword == null &&
					this.UniversalTextRange == null;
				break;
			case NotesItemKind.Headword:
				valid = Headword != null &&
					this.HeadwordLanguage != null &&
					this.ResourceId == null &&
					this.TextRange == null &&
					this.DataTypeName == null &&
					this.DataTypeReference == null &&
					this.UniversalTextRange == null;
				break;
			// A Wikipedia point needs only a UniversalTextRange, and that range's own Validate may
			// throw first; the other fields are not checked here.
			case NotesItemKind.Wikipedia:
				if(UniversalTextRange != null)
				{
					UniversalTextRange.Validate();
					valid = true;
				}
				else
					valid = false;
				break;
			// Any Kind value other than the four handled ones is rejected outright.
			default:
				throw new SyncItemException(StringUtility.FormatInvariant("Unknown kind: {0}", this.Kind));
			}
			if(!valid)
				throw new SyncItemException(StringUtility.FormatInvariant("The object's state is not consistent with its kind: {0}", this.Kind));
		}

		/// <summary>
		/// Adds a fixed amount plus the string length for each non-null string, so ResourceId "abc"
		/// alone gives 16 + 3 = 19. HeadwordLanguage adds 27 whatever its length, and the range
		/// adds what JsonUtility.ToJsonByteCount returns for it. Length counts UTF-16 characters,
		/// not encoded bytes.
		/// </summary>
		public int GetApproximateByteCount()
		{
			int byteCount = 0;
			// Overflow wraps instead of throwing.
			unchecked
			{
				if(ResourceId != null)
					byteCount += 16 + ResourceId.Length;
				if (TextRange != null)
					byteCount += 15 + TextRange.Length;
				if (DataTypeName != null)
					byteCount += 18 + DataTypeName.Length;
				if (DataTypeReference != null)
					byteCount += 15 + DataTypeReference.Length;
				if (Headword != null)
					byteCount += 14 + Headword.Length;
				if (HeadwordLanguage != null)
					byteCount += 27;
				if (UniversalTextRange != null)
					byteCount += JsonUtility.ToJsonByteCount(UniversalTextRange);
			}
			return byteCount;
		}
	}
}
