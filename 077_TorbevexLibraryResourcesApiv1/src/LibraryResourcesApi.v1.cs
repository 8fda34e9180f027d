#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1
{
	#region TextRange

	/// <summary>
	/// A reference within the indexed text of a resource.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TextRangeDto : global::Facility.Core.ServiceDto<TextRangeDto>
	{
		/// <summary>
		/// Constructs a <see cref="TextRangeDto"/>.
		/// </summary>
		public TextRangeDto()
		{
		}

		/// <summary>
		/// The offset, in characters, of this range in the resource’s indexed text.
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// The length, in characters, of this range in the resource’s indexed text.
		/// </summary>
		public int? IndexedLength { get; set; }

		/// <summary>
		/// The ID of the resource containing this range of text.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The date or date-time that this text was saved, if applicable.
		/// </summary>
		public string Saved { get; set; }

		/// <summary>
		/// Positional information suitable for locating the text within the resource.
		/// </summary>
		public PositionDto Position { get; set; }

		/// <summary>
		/// The content of the range.
		/// </summary>
		public ResourceContentDto Content { get; set; }

		/// <summary>
		/// Bibliographic fields describing the resource citation, if any.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<TextRangeCitationFieldDto> CitationFields { get; set; }

		/// <summary>
		/// The milestone for this text range, if applicable.
		/// </summary>
		public MilestoneDto Milestone { get; set; }

		/// <summary>
		/// If word numbers were selected, the numbers assigned to each word.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<string> WordNumbers { get; set; }

		/// <summary>
		/// If word numbers were selected, true if there are additional word numbers that
		/// weren’t returned.
		/// </summary>
		public bool? MoreWordNumbers { get; set; }

		/// <summary>
		/// Media baggage, if any.
		/// </summary>
		public BaggageDto MediaBaggage { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TextRangeDto other)
		{
			// Nullable members compare with lifted equality. Two unset values match, but an unset
			// value never matches a set one, so an IndexedOffset of null differs from an
			// IndexedOffset of 0. Nested objects and lists go through the Facility.Core helpers so
			// that they are compared by their contents rather than by reference. A null Resource
			// therefore matches only another null Resource, and a null list is not treated like an
			// empty one.
			if (other is object &&
				IndexedOffset == other.IndexedOffset &&
				IndexedLength == other.IndexedLength &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) &&
				Saved == other.Saved &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Position, other.Position) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Content, other.Content) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(CitationFields, other.CitationFields) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Milestone, other.Milestone) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(WordNumbers, other.WordNumbers) &&
				MoreWordNumbers == other.MoreWordNumbers &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MediaBaggage, other.MediaBaggage))
			{
				// This is reached only when other is non-null and every listed field matches.
				return true;
			}

			// This covers a null other as well as any single mismatched field.
			return false;
		}
	}

	/// <summary>
	/// Optionally identifies text within a resource.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TextRangeIdDto : global::Facility.Core.ServiceDto<TextRangeIdDto>
	{
		/// <summary>
		/// Constructs a <see cref="TextRangeIdDto"/>.
		/// </summary>
		public TextRangeIdDto()
		{
		}

		/// <summary>
		/// The ID of the resource this range is in.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The 0-based character index into the resource's indexed text where the range starts.
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// The length in characters of the indexed text of the range.
		/// </summary>
		public int? IndexedLength { get; set; }

		/// <summary>
		/// The date or date-time that this text was saved, if applicable.
		/// </summary>
		public string Saved { get; set; }

		/// <summary>
		/// If a valid article ID, the named article within the resource is used as the starting point of the final text range.
		/// </summary>
		public ArticleIdDto Article { get; set; }

		/// <summary>
		/// If a valid milestone ID, use the offset of the milestone as the starting point of the final text range.
		/// </summary>
		public MilestoneIdDto Milestone { get; set; }

		/// <summary>
		/// A sequence of operations to create variations on the identified TextRange.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<TextRangeOperationDto> Operations { get; set; }

		/// <summary>
		/// An operation to truncate the range to a given length.
		/// </summary>
		public TextRangeTruncateDto Truncate { get; set; }

		/// <summary>
		/// The name of the article in the index where this text range starts. May be an empty string.
		/// </summary>
		public string IndexedArticleName { get; set; }

		/// <summary>
		/// The version of the source containing this range, if the containing resource is part of a versioned source
		/// whose versions are related to one another.
		/// </summary>
		public string IndexedVersion { get; set; }

		/// <summary>
		/// (Optional) The 0-based character index into the resource's indexed text where the range ends. If both indexedOffset and indexedLength are provided, this field is ignored.
		/// </summary>
		public int? PastEndIndexedOffset { get; set; }

		/// <summary>
		/// (Optional) The name of the article in the index where this text range ends. If both indexedOffset and indexedLength are provided, this field is ignored. May be an empty string.
		/// </summary>
		public string PastEndIndexedArticleName { get; set; }

		/// <summary>
		/// Indicates whether the field indexed_version is preserved and used as part of the lookup.
		/// resolveTextRangesAsync fails when this boolean flag is true and a mapper between versions is not found. May be
		/// false if indexedVersion is unset
		/// </summary>
		public bool? PreserveIndexedVersion { get; set; }

		/// <summary>
		/// Positional information, such as the language, or the preceding or following text.
		/// </summary>
		public PositionIdDto Position { get; set; }

		/// <summary>
		/// Allows to associate an arbitrary string as an ID. This can then help to perform product logic.
		/// </summary>
		public string InputId { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TextRangeIdDto other)
		{
			// Every one of the fifteen fields below takes part in the comparison, including
			// InputId, PastEndIndexedOffset and PastEndIndexedArticleName. Two IDs that would
			// select the same text can still compare as different if they carry different InputId
			// values, or if they carry end fields that would be ignored because both IndexedOffset
			// and IndexedLength are set. A new property must be added here as well, or instances
			// that differ only in that property will count as equivalent.
			if (other is object &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) &&
				IndexedOffset == other.IndexedOffset &&
				IndexedLength == other.IndexedLength &&
				Saved == other.Saved &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Article, other.Article) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Milestone, other.Milestone) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Operations, other.Operations) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Truncate, other.Truncate) &&
				IndexedArticleName == other.IndexedArticleName &&
				IndexedVersion == other.IndexedVersion &&
				PastEndIndexedOffset == other.PastEndIndexedOffset &&
				PastEndIndexedArticleName == other.PastEndIndexedArticleName &&
				PreserveIndexedVersion == other.PreserveIndexedVersion &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Position, other.Position) &&
				InputId == other.InputId)
			{
				// This is reached only when all fifteen fields match.
				return true;
			}

			// A null other also ends up here, because the pattern check fails before any field is
			// read.
			return false;
		}
	}

	/// <summary>
	/// A single operation to extend or shrink the text range.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TextRangeOperationDto : global::Facility.Core.ServiceDto<TextRangeOperationDto>
	{
		/// <summary>
		/// Constructs a <see cref="TextRangeOperationDto"/>.
		/// </summary>
		public TextRangeOperationDto()
		{
		}

		/// <summary>
		/// The operation kind.
		/// </summary>
		public TextRangeOperationKind? Kind { get; set; }

		/// <summary>
		/// The text unit, such as article or character.
		/// </summary>
		public TextRangeUnit? Unit { get; set; }

		/// <summary>
		/// The number of units.
		/// </summary>
		public int? Count { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TextRangeOperationDto other)
		{
			// Kind, Unit and Count are all nullable. An operation with no Count differs from one
			// whose Count is 0, and an operation with every field unset matches only another
			// operation with every field unset.
			if (other is object &&
				Kind == other.Kind &&
				Unit == other.Unit &&
				Count == other.Count)
			{
				// This is reached only when Kind, Unit and Count all match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// Settings to control retrieval of a TextRange.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TextRangeSettingsDto : global::Facility.Core.ServiceDto<TextRangeSettingsDto>
	{
		/// <summary>
		/// Constructs a <see cref="TextRangeSettingsDto"/>.
		/// </summary>
		public TextRangeSettingsDto()
		{
		}

		/// <summary>
		/// True to request the `saved` field.
		/// </summary>
		public bool? SavedField { get; set; }

		/// <summary>
		/// Settings to control position-related retrieval.
		/// </summary>
		public PositionSettingsDto PositionSettings { get; set; }

		/// <summary>
		/// Settings to control resource content-related retrieval.
		/// </summary>
		public ResourceContentSettingsDto ContentSettings { get; set; }

		/// <summary>
		/// True to request the `citationFields` field.
		/// </summary>
		public bool? CitationFields { get; set; }

		/// <summary>
		/// Settings to control milestone-related retrieval.
		/// </summary>
		public MilestoneSettingsDto MilestoneSettings { get; set; }

		/// <summary>
		/// Settings to control filtering of milestones on the basis of their item content.
		/// </summary>
		public MilestoneIndexFilterDto MilestoneIndexFilter { get; set; }

		/// <summary>
		/// How many word numbers to return, if supported by the source.
		/// </summary>
		public int? WordNumbersLimit { get; set; }

		/// <summary>
		/// The number of word numbers at the start of resource content to skip.
		/// </summary>
		public int? WordNumbersSkip { get; set; }

		/// <summary>
		/// Decides if API should return unresolved media files
		/// </summary>
		public BaggageSettingsDto MediaBaggageSettings { get; set; }

		/// <summary>
		/// True to require that the start location of the text determined by the range settings is denoted by a milestone.
		/// </summary>
		public bool? RequireMilestoneStart { get; set; }

		/// <summary>
		/// True to require that the end location of the text determined by the range settings is denoted by a milestone.
		/// </summary>
		public bool? RequireMilestoneEnd { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TextRangeSettingsDto other)
		{
			// WordNumbersLimit and WordNumbersSkip are compared as raw nullable numbers. A limit
			// of 0 therefore differs from an unset limit, even if the service happens to treat the
			// two the same way.
			if (other is object &&
				SavedField == other.SavedField &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(PositionSettings, other.PositionSettings) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(ContentSettings, other.ContentSettings) &&
				CitationFields == other.CitationFields &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MilestoneSettings, other.MilestoneSettings) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MilestoneIndexFilter, other.MilestoneIndexFilter) &&
				WordNumbersLimit == other.WordNumbersLimit &&
				WordNumbersSkip == other.WordNumbersSkip &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MediaBaggageSettings, other.MediaBaggageSettings) &&
				RequireMilestoneStart == other.RequireMilestoneStart &&
				RequireMilestoneEnd == other.RequireMilestoneEnd)
			{
				// This is reached only when all eleven settings match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// Settings for a truncation operation on the text range.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TextRangeTruncateDto : global::Facility.Core.ServiceDto<TextRangeTruncateDto>
	{
		/// <summary>
		/// Constructs a <see cref="TextRangeTruncateDto"/>.
		/// </summary>
		public TextRangeTruncateDto()
		{
		}

		/// <summary>
		/// The number of characters to truncate the text to.
		/// </summary>
		public int? CharCount { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TextRangeTruncateDto other)
		{
			// CharCount is the only field, so truncating to an unset length and truncating to 0
			// characters count as different operations.
			if (other is object &&
				CharCount == other.CharCount)
			{
				// This is reached only when both CharCount values are unset or both hold the same
				// value.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	#endregion

	#region Timeline

	/// <summary>
	/// An event on a timeline.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TimelineEventDto : global::Facility.Core.ServiceDto<TimelineEventDto>
	{
		/// <summary>
		/// Constructs a <see cref="TimelineEventDto"/>.
		/// </summary>
		public TimelineEventDto()
		{
		}

		/// <summary>
		/// The significant date relating to this event in UTC-Gregorian.
		/// </summary>
		public string Date { get; set; }

		/// <summary>
		/// The kind of event.
		/// </summary>
		public TimelineEventKindDto EventKind { get; set; }

		/// <summary>
		/// Tags, if any, that are associated with the event.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<TimelineEventTagDto> Tags { get; set; }

		/// <summary>
		/// Subjects, if any, that are associated with the event.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<string> Subjects { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TimelineEventDto other)
		{
			// Date is compared as a plain string with ordinal equality. Two spellings of the same
			// UTC instant, such as one with and one without a time part, count as different
			// events.
			if (other is object &&
				Date == other.Date &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(EventKind, other.EventKind) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Tags, other.Tags) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Subjects, other.Subjects))
			{
				// This is reached only when the date, the kind, the tags and the subjects all
				// match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// The kind of event.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TimelineEventKindDto : global::Facility.Core.ServiceDto<TimelineEventKindDto>
	{
		/// <summary>
		/// Constructs a <see cref="TimelineEventKindDto"/>.
		/// </summary>
		public TimelineEventKindDto()
		{
		}

		/// <summary>
		/// The name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// A short label.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// A description.
		/// </summary>
		public string Description { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TimelineEventKindDto other)
		{
			// String fields use ordinal, case-sensitive equality, where null matches only null and
			// an empty string does not match null.
			if (other is object &&
				Name == other.Name &&
				Label == other.Label &&
				Description == other.Description)
			{
				// This is reached only when Name, Label and Description all match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// Settings to control timeline event retrieval.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TimelineEventSettingsDto : global::Facility.Core.ServiceDto<TimelineEventSettingsDto>
	{
		/// <summary>
		/// Constructs a <see cref="TimelineEventSettingsDto"/>.
		/// </summary>
		public TimelineEventSettingsDto()
		{
		}

		/// <summary>
		/// True to request the `date` field.
		/// </summary>
		public bool? DateField { get; set; }

		/// <summary>
		/// True to request the `eventKind` field.
		/// </summary>
		public bool? EventKindField { get; set; }

		/// <summary>
		/// True to request the `tags` field.
		/// </summary>
		public bool? TagsField { get; set; }

		/// <summary>
		/// True to request the `subjects` field.
		/// </summary>
		public bool? SubjectsField { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TimelineEventSettingsDto other)
		{
			// Each flag has three states: true, false and unset. All three are distinct for
			// equivalence.
			if (other is object &&
				DateField == other.DateField &&
				EventKindField == other.EventKindField &&
				TagsField == other.TagsField &&
				SubjectsField == other.SubjectsField)
			{
				// This is reached only when all four flags match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// A tag associated with an event.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TimelineEventTagDto : global::Facility.Core.ServiceDto<TimelineEventTagDto>
	{
		/// <summary>
		/// Constructs a <see cref="TimelineEventTagDto"/>.
		/// </summary>
		public TimelineEventTagDto()
		{
		}

		/// <summary>
		/// The name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// A short label.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// A description.
		/// </summary>
		public string Description { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TimelineEventTagDto other)
		{
			// This has the same shape as TimelineEventKindDto, but the two types are distinct. A
			// tag never compares equal to a kind, even when its Name, Label and Description are
			// identical.
			if (other is object &&
				Name == other.Name &&
				Label == other.Label &&
				Description == other.Description)
			{
				// This is reached only when Name, Label and Description all match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	#endregion

	#region Operations

	/// <summary>
	/// A request to a ILibraryResourcesApi.TransformTextRangesAsync method.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TransformTextRangesRequestDto : global::Facility.Core.ServiceDto<TransformTextRangesRequestDto>
	{
		/// <summary>
		/// Constructs a <see cref="TransformTextRangesRequestDto"/>.
		/// </summary>
		public TransformTextRangesRequestDto()
		{
		}

		/// <summary>
		/// The text ranges to be transformed. (Required)
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<TextRangeIdDto> Items { get; set; }

		/// <summary>
		/// True to sort the results.
		/// </summary>
		public bool? Sort { get; set; }

		/// <summary>
		/// The optional transform kind to apply to the text ranges identified by `items`. (Optional)
		/// </summary>
		public TextRangeTransformKind? Kind { get; set; }

		/// <summary>
		/// Settings to control TextRange retrieval. (Optional)
		/// </summary>
		public TextRangeSettingsDto Settings { get; set; }

		/// <summary>
		/// An optional resource identifier if the operations identified by `kind` are resource-specific and that resource
		/// is not identified in `items`. (Optional)
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TransformTextRangesRequestDto other)
		{
			// Items is marked as required but is not checked here. Two requests that both have a
			// null Items still compare as equivalent. Sort and Kind are nullable, so leaving them
			// unset is different from setting Sort to false or setting Kind to any value.
			if (other is object &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) &&
				Sort == other.Sort &&
				Kind == other.Kind &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource))
			{
				// This is reached only when all five request members match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// A response from a ILibraryResourcesApi.TransformTextRangesAsync method.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class TransformTextRangesResponseDto : global::Facility.Core.ServiceDto<TransformTextRangesResponseDto>
	{
		/// <summary>
		/// Constructs a <see cref="TransformTextRangesResponseDto"/>.
		/// </summary>
		public TransformTextRangesResponseDto()
		{
		}

		/// <summary>
		/// An optional resource identifier with information about the originally requested resource.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The requested content. (Required)
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<TextRangeDto> Items { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(TransformTextRangesResponseDto other)
		{
			// The response's Resource may be null and still match another null Resource. Items
			// must match element for element as DTOs, so two responses holding identical text
			// ranges in separate list instances are still equivalent.
			if (other is object &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items))
			{
				// This is reached only when both the resource and the items match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	#endregion

	/// <summary>
	/// A link to a webpage.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class WebLinkDto : global::Facility.Core.ServiceDto<WebLinkDto>
	{
		/// <summary>
		/// Constructs a <see cref="WebLinkDto"/>.
		/// </summary>
		public WebLinkDto()
		{
		}

		/// <summary>
		/// The URL where the webpage can be found.
		/// </summary>
		public string Uri { get; set; }

		/// <summary>
		/// The title of the webpage, if known.
		/// </summary>
		public string PageTitle { get; set; }

		/// <summary>
		/// The title of the website, if known.
		/// </summary>
		public string WebsiteTitle { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(WebLinkDto other)
		{
			// Uri is compared as text, not as a parsed address. A trailing slash or a difference
			// in letter case makes two links differ.
			if (other is object &&
				Uri == other.Uri &&
				PageTitle == other.PageTitle &&
				WebsiteTitle == other.WebsiteTitle)
			{
				// This is reached only when the URL and both titles match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	#region Word Sense

	/// <summary>
	/// Settings to control word sense child sense retrieval.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class WordSenseChildSensesSettingsDto : global::Facility.Core.ServiceDto<WordSenseChildSensesSettingsDto>
	{
		/// <summary>
		/// Constructs a <see cref="WordSenseChildSensesSettingsDto"/>.
		/// </summary>
		public WordSenseChildSensesSettingsDto()
		{
		}

		/// <summary>
		/// How many child senses to return, if supported by the source.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The number of child senses at the start to skip.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// `True` to include descendants not only immediate children.
		/// </summary>
		public bool? IncludeDescendants { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(WordSenseChildSensesSettingsDto other)
		{
			// Offset and Limit are compared as set or unset, so leaving IncludeDescendants unset
			// differs from setting it to false.
			if (other is object &&
				Limit == other.Limit &&
				Offset == other.Offset &&
				IncludeDescendants == other.IncludeDescendants)
			{
				// This is reached only when all three settings match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	/// <summary>
	/// A single word or phrase of a given part of speech’s meaning or translation.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class WordSenseDto : global::Facility.Core.ServiceDto<WordSenseDto>
	{
		/// <summary>
		/// Constructs a <see cref="WordSenseDto"/>.
		/// </summary>
		public WordSenseDto()
		{
		}

		/// <summary>
		/// The part of speech, if known.
		/// </summary>
		public WordSensePartOfSpeech? PartOfSpeech { get; set; }

		/// <summary>
		/// The part of speech, as a short label, if known.
		/// </summary>
		public string PartOfSpeechLabel { get; set; }

		/// <summary>
		/// The Louw-Nida reference, if known.
		/// </summary>
		public string LouwNidaReference { get; set; }

		/// <summary>
		/// List of child Word Senses.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<string> ChildSenses { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(WordSenseDto other)
		{
			// Comparing the PartOfSpeech enum and its text label separately means a sense whose
			// label is set but whose enum is unset differs from one that has both set.
			if (other is object &&
				PartOfSpeech == other.PartOfSpeech &&
				PartOfSpeechLabel == other.PartOfSpeechLabel &&
				LouwNidaReference == other.LouwNidaReference &&
				global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(ChildSenses, other.ChildSenses))
			{
				// This is reached only when all four members match.
				return true;
			}

			// A null other also ends up here.
			return false;
		}
	}

	#endregion
}
