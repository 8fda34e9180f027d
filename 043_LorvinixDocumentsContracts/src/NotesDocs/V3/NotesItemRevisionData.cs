/*
 * Holds one revision of a note: its text, styling, dates, labels, tags, attachment points and
 * free-form extra JSON, serialized with unset or default fields left out. Clone and IsEquivalentTo
 * walk every field and delegate to the LabelData and AttachmentPoint versions of the same methods.
 * Validate checks the attachments and tags. GetApproximateJsonByteCount estimates the serialized
 * size from the same fields.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class NotesItemRevisionData : IHasEquivalence<NotesItemRevisionData>
	{
		public static readonly Guid NotesItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1"); 

		/// <summary>
		/// Id and Revision are both Guids here, and each is omitted when it equals Guid.Empty.
		/// </summary>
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

		[JsonProperty("markupKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(NotesItemMarkupKind.Highlight)]
		public NotesItemMarkupKind MarkupKind { get; set; }

		[JsonProperty("markupStyle", NullValueHandling = NullValueHandling.Ignore)]
		public string MarkupStyleName { get; set; }

		/// <summary>
		/// DateTimeOffset cannot be null, so NullValueHandling never drops either date.
		/// </summary>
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
		
		[JsonProperty("indicatorKind", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(NotesItemIndicatorKind.Box)]
		public NotesItemIndicatorKind IndicatorKind { get; set; }

		[JsonProperty("labels", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelData> Labels { get; set; }

		[JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Tags { get; set; }

		/// <summary>
		/// Any extra JSON object is carried through unchanged and is compared structurally.
		/// </summary>
		[JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
		public JObject Extra { get; set; }

		/// <summary>
		/// Labels and attachment points are cloned element by element, and Extra is copied through
		/// JsonUtility.Clone. The clone holds the same Tags collection instance as this one.
		/// </summary>
		public NotesItemRevisionData Clone()
		{
			return new NotesItemRevisionData
			{
				Id = Id,
				Revision = Revision,
				DocumentId = DocumentId,
				UserTitle = this.UserTitle,
				Content = this.Content,
				Color = this.Color,
				MarkupKind = this.MarkupKind,
				MarkupStyleName = this.MarkupStyleName,
				CreatedDate = this.CreatedDate,
				ModifiedDate = this.ModifiedDate,
				ImportId = ImportId,
				Level = Level,
				IndicatorKind = IndicatorKind,
				Labels = this.Labels == null ? null : this.Labels.Select(label => label.Clone()).ToReadOnlyCollection(),
				AttachmentPoints = this.AttachmentPoints == null ? null : this.AttachmentPoints.Select(attachmentPoint => attachmentPoint.Clone()).ToReadOnlyCollection(),
				Tags = this.Tags,
				Extra = JsonUtility.Clone(Extra)
			};
		}

		/// <summary>
		/// Labels and attachment points must match as ordered sequences of equivalent items. Tags
		/// are compared through AreEqual, and Extra through JToken.DeepEquals, which compares JSON
		/// structure rather than references.
		/// </summary>
		public bool IsEquivalentTo(NotesItemRevisionData other)
		{
			return other != null &&
				other.Id == Id &&
				other.Revision == this.Revision &&
				other.DocumentId == DocumentId &&
				other.UserTitle == UserTitle &&
				other.Content == Content &&
				other.Color == this.Color &&
				other.MarkupKind == MarkupKind &&
				other.MarkupStyleName == MarkupStyleName &&
				other.CreatedDate == this.CreatedDate &&
				other.ModifiedDate == this.ModifiedDate &&
				other.ImportId == ImportId &&
				other.Level == Level &&
				other.IndicatorKind == IndicatorKind &&
				other.Labels.AreSequencesEquivalent(Labels) &&
				other.AttachmentPoints.AreSequencesEquivalent(AttachmentPoints) &&
				other.Tags.AreEqual(Tags) &&
				JToken.DeepEquals(other.Extra, Extra);
		}

		public void Validate()
		{
			// Attachment points are validated in order, and the first inconsistent one throws; a
			// null list counts as empty.
			foreach(var attachmentPoint in this.AttachmentPoints.EmptyIfNull())
				attachmentPoint.Validate();
			// A null tag is rejected here, before GetApproximateJsonByteCount would reach it
			// through tag.Length.
			if(Tags.EmptyIfNull().Where(x => x == null).CountIsAtLeast(1))
				throw new SyncItemException("Tags must not have any null entries");
		}

		/// <summary>
		/// Starts from a fixed 159 and adds a fixed amount plus the length for each set string,
		/// fixed amounts for a non-default color, kind, level and indicator, and the summed
		/// attachment estimates. With only Content "hello" set and everything else at its default,
		/// the result is 159 + 13 + 5 = 177. Id, Revision and the dates add nothing beyond the
		/// base.
		/// </summary>
		public int GetApproximateJsonByteCount()
		{
			int byteCount = 159;
			unchecked
			{
				if(DocumentId != null)
					byteCount += 11 + DocumentId.Length;
				if(UserTitle != null)
					byteCount += 15 + UserTitle.Length;
				if(Content != null)
					byteCount += 13 + Content.Length;
				if(Color.HasValue)
					byteCount += 20;
				if(MarkupKind != NotesItemMarkupKind.Highlight)
					byteCount += 31;
				if(MarkupStyleName != null)
					byteCount += 17 + MarkupStyleName.Length;
				if(ImportId != null)
					byteCount += 14 + ImportId.Length;
				if(Level != 0)
					byteCount += 12;
				if(IndicatorKind != NotesItemIndicatorKind.Box)
					byteCount += 30;
				if(this.Labels != null)
					byteCount += 12 + JsonUtility.ToJsonByteCount(this.Labels);
				// Each tag adds 3 plus its length, so the tags "a" and "bc" give 11 + 4 + 5 = 20.
				if(Tags != null)
				{
					byteCount += 11;
					byteCount += Tags.Sum(tag => 3 + tag.Length);
				}
				// A null attachment list adds nothing.
				byteCount += this.AttachmentPoints.EmptyIfNull().Sum(x => x.GetApproximateByteCount());
			}
			return byteCount;
		}
	}
}
