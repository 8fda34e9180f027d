/*
 * Defines the request and response data objects for pronunciation, batch, upgrade-position,
 * reverse-interlinear alignment, text-range and lemma operations. It also holds a static set of
 * factories that build ServiceErrorDto values for invalid-request, not-found and not-authorized
 * outcomes. Each DTO derives from Facility.Core's ServiceDto and overrides IsEquivalentTo to
 * compare fields in declaration order, stopping at the first mismatch. Strings are compared
 * ordinally, nullable numbers and flags by both value and presence, and nested DTOs and lists
 * through ServiceDataUtility helpers. The DTOs share no state, and their setters do no validation.
 * The error factories either pass a fixed or formatted message to ServiceErrors, or wrap an inner
 * error and keep its code.
 */
namespace Torbevex.LibraryResourcesApi.v1
{
	#pragma warning disable 219

	/// <summary>
	/// The DTO for service operation getPronunciationsResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPronunciationsResponseDto : global::Facility.Core.ServiceDto<GetPronunciationsResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetPronunciationsResponseDto()
		{
		}

		/// <summary>
		/// The resource ID.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The pronunciations.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.PronunciationDto> Items { get; set; }

		/// <summary>
		/// The total count ignoring paging/limit/offset.
		/// </summary>
		public global::System.Nullable<int> Total { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetPronunciationsResponseDto other)
		{
			// A null other is never equivalent. Returning here also keeps the field checks below
			// from dereferencing it. Every IsEquivalentTo in this namespace opens with this same
			// guard.
			if (other == null)
				return false;
			// The nested Resource DTO is compared through the ServiceDataUtility helper, which
			// receives both references. This method therefore needs no null branch of its own for
			// Resource.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource))
				return false;
			// Items is passed whole to the generic field-value helper, with the list type given
			// explicitly. How elements and their order are compared is decided inside that helper,
			// not here.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.PronunciationDto>>(this.Items, other.Items))
				return false;
			// Comparing GetValueOrDefault alone would treat an unset Total as 0, so presence is
			// checked as well. For null versus 0, the values give 0 == 0 but HasValue gives false
			// versus true, so the DTOs are not equivalent. For 5 versus 5, and for null versus
			// null, both checks pass.
			if (!(this.Total.GetValueOrDefault() == other.Total.GetValueOrDefault() && this.Total.HasValue == other.Total.HasValue))
				return false;
			// Reached only when every field above matched.
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getReferenceEntityBatchRequest.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReferenceEntityBatchRequestDto : global::Facility.Core.ServiceDto<GetReferenceEntityBatchRequestDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetReferenceEntityBatchRequestDto()
		{
		}

		/// <summary>
		/// No doc comment is given. The element type ReferenceEntityIdDto is the only statement of
		/// what each entry is. The setter accepts null or an empty list without complaint.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.ReferenceEntityIdDto> Items { get; set; }

		/// <summary>
		/// Settings is a single DTO that applies to the whole request rather than one per item in
		/// Items.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ReferenceEntitySettingsDto Settings { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetReferenceEntityBatchRequestDto other)
		{
			if (other == null)
				return false;
			// Items is checked before Settings, so a differing list returns false without Settings
			// being inspected.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.ReferenceEntityIdDto>>(this.Items, other.Items))
				return false;
			// Settings goes through the same nested-DTO helper as Resource does in the other
			// request types.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Settings, other.Settings))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getReferenceEntityBatchResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReferenceEntityBatchResponseDto : global::Facility.Core.ServiceDto<GetReferenceEntityBatchResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetReferenceEntityBatchResponseDto()
		{
		}

		/// <summary>
		/// Each element is a Facility.Core ServiceResult, which carries either a ReferenceEntityDto
		/// or an error. One response can therefore mix successful and failed entries instead of
		/// failing as a whole. CreateUnexpectedBatchItemFailure further down builds an error that
		/// names a failing item's index.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.LibraryResourcesApi.v1.ReferenceEntityDto>> Results { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetReferenceEntityBatchResponseDto other)
		{
			if (other == null)
				return false;
			// The list of ServiceResult entries goes through the same field-value helper that
			// plain DTO lists use, typed with the full ServiceResult element type.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.LibraryResourcesApi.v1.ReferenceEntityDto>>>(this.Results, other.Results))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getResourceBatchRequest.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetResourceBatchRequestDto : global::Facility.Core.ServiceDto<GetResourceBatchRequestDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetResourceBatchRequestDto()
		{
		}

		/// <summary>
		/// The resource IDs.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto> Items { get; set; }

		/// <summary>
		/// The resource settings.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceSettingsDto Settings { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetResourceBatchRequestDto other)
		{
			if (other == null)
				return false;
			// The resource ID list is compared first. A mismatch there ends the check before
			// Settings is looked at.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto>>(this.Items, other.Items))
				return false;
			// Settings is one ResourceSettingsDto for the whole batch.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Settings, other.Settings))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getResourceBatchResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetResourceBatchResponseDto : global::Facility.Core.ServiceDto<GetResourceBatchResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetResourceBatchResponseDto()
		{
		}

		/// <summary>
		/// Each entry is a ServiceResult, so it holds either a ResourceDto or an error.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.LibraryResourcesApi.v1.ResourceDto>> Results { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetResourceBatchResponseDto other)
		{
			if (other == null)
				return false;
			// Only Results is compared, because it is the type's single property.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.LibraryResourcesApi.v1.ResourceDto>>>(this.Results, other.Results))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getResourceUpgradePositionsRequest.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetResourceUpgradePositionsRequestDto : global::Facility.Core.ServiceDto<GetResourceUpgradePositionsRequestDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetResourceUpgradePositionsRequestDto()
		{
		}

		/// <summary>
		/// The resource ID.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// The old version.
		/// </summary>
		public string OldVersion { get; set; }

		/// <summary>
		/// The new version.
		/// </summary>
		public string NewVersion { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetResourceUpgradePositionsRequestDto other)
		{
			if (other == null)
				return false;
			// Ordinal comparison is case-sensitive and independent of culture, so "abc" and "ABC"
			// differ. The static String.Equals treats two nulls as equal and a null against a
			// non-null string as unequal.
			if (!global::System.String.Equals(this.ResourceId, other.ResourceId, global::System.StringComparison.Ordinal))
				return false;
			// OldVersion and NewVersion are compared separately. Two requests whose versions are
			// swapped are therefore not equivalent.
			if (!global::System.String.Equals(this.OldVersion, other.OldVersion, global::System.StringComparison.Ordinal))
				return false;
			// NewVersion is the last field checked. A mismatch here still returns false, even
			// after ResourceId and OldVersion both matched.
			if (!global::System.String.Equals(this.NewVersion, other.NewVersion, global::System.StringComparison.Ordinal))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getResourceUpgradePositionsResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetResourceUpgradePositionsResponseDto : global::Facility.Core.ServiceDto<GetResourceUpgradePositionsResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetResourceUpgradePositionsResponseDto()
		{
		}

		/// <summary>
		/// Holds the response list of ResourceUpgradePositionDto entries. No doc comment is given,
		/// and a null list is accepted by the setter.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.ResourceUpgradePositionDto> Items { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetResourceUpgradePositionsResponseDto other)
		{
			if (other == null)
				return false;
			// The list is compared as a whole through the helper typed for
			// ResourceUpgradePositionDto.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.ResourceUpgradePositionDto>>(this.Items, other.Items))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getReverseInterlinearTextAlignmentRequest.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReverseInterlinearTextAlignmentRequestDto : global::Facility.Core.ServiceDto<GetReverseInterlinearTextAlignmentRequestDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetReverseInterlinearTextAlignmentRequestDto()
		{
		}

		/// <summary>
		/// The resource ID.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The container ID to start at.
		/// </summary>
		public global::System.Nullable<int> ContainerId { get; set; }

		/// <summary>
		/// The container ID to end before.
		/// </summary>
		public global::System.Nullable<int> EndContainerId { get; set; }

		/// <summary>
		/// The request settings.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.TextAlignmentColumnSettingsDto Settings { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetReverseInterlinearTextAlignmentRequestDto other)
		{
			if (other == null)
				return false;
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource))
				return false;
			// ContainerId must match in both value and presence. For example, a ContainerId of 0
			// against an unset one gives equal defaults but unequal HasValue, so the check fails.
			if (!(this.ContainerId.GetValueOrDefault() == other.ContainerId.GetValueOrDefault() && this.ContainerId.HasValue == other.ContainerId.HasValue))
				return false;
			// EndContainerId is checked on its own, apart from ContainerId. A start of 3 with no
			// end therefore differs from a start of 3 with an end of 3.
			if (!(this.EndContainerId.GetValueOrDefault() == other.EndContainerId.GetValueOrDefault() && this.EndContainerId.HasValue == other.EndContainerId.HasValue))
				return false;
			// Settings is compared last, after the resource and both container bounds.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Settings, other.Settings))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getReverseInterlinearTextAlignmentResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReverseInterlinearTextAlignmentResponseDto : global::Facility.Core.ServiceDto<GetReverseInterlinearTextAlignmentResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetReverseInterlinearTextAlignmentResponseDto()
		{
		}

		/// <summary>
		/// Holds the alignment result as a list of TextAlignmentColumnDto entries, the type's only
		/// property.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.TextAlignmentColumnDto> Columns { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetReverseInterlinearTextAlignmentResponseDto other)
		{
			if (other == null)
				return false;
			// The columns list is the only thing compared, using the helper typed for
			// TextAlignmentColumnDto.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.TextAlignmentColumnDto>>(this.Columns, other.Columns))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getTextRangeBatchRequest.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTextRangeBatchRequestDto : global::Facility.Core.ServiceDto<GetTextRangeBatchRequestDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetTextRangeBatchRequestDto()
		{
		}

		/// <summary>
		/// Holds the text range IDs for the batch. No doc comment is given, and the setter accepts
		/// a null or empty list.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.TextRangeIdDto> Items { get; set; }

		/// <summary>
		/// The type of settings determines the use case for the endpoint.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.TextRangeSettingsDto Settings { get; set; }

		/// <summary>
		/// Resource is a single ResourceIdDto for the whole request, held alongside the per-item
		/// IDs in Items.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetTextRangeBatchRequestDto other)
		{
			if (other == null)
				return false;
			// The order of checks is Items, then Settings, then Resource, following the order in
			// which the properties are declared.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.TextRangeIdDto>>(this.Items, other.Items))
				return false;
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Settings, other.Settings))
				return false;
			// Resource is compared last. Two requests with the same items and settings but
			// different resources are still not equivalent.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getTextRangeBatchResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTextRangeBatchResponseDto : global::Facility.Core.ServiceDto<GetTextRangeBatchResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetTextRangeBatchResponseDto()
		{
		}

		/// <summary>
		/// The resource ID from the request item.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Each ServiceResult holds either a TextRangeDto or an error, so text ranges within one
		/// response can fail individually.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.LibraryResourcesApi.v1.TextRangeDto>> Results { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetTextRangeBatchResponseDto other)
		{
			if (other == null)
				return false;
			// Here Resource is compared before Results, matching the order the properties are
			// declared in this response type.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource))
				return false;
			// The results list is compared through the field-value helper, typed with
			// ServiceResult of TextRangeDto.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.LibraryResourcesApi.v1.TextRangeDto>>>(this.Results, other.Results))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getTextRangesForWordNumbersRequest.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTextRangesForWordNumbersRequestDto : global::Facility.Core.ServiceDto<GetTextRangesForWordNumbersRequestDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetTextRangesForWordNumbersRequestDto()
		{
		}

		/// <summary>
		/// The resource ID.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The word numbers.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<string> WordNumbers { get; set; }

		/// <summary>
		/// The type of settings determines the use case for the endpoint.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.TextRangeSettingsDto Settings { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetTextRangesForWordNumbersRequestDto other)
		{
			if (other == null)
				return false;
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource))
				return false;
			// WordNumbers is a list of strings. It goes through the same list helper, typed for
			// IReadOnlyList<string>, rather than through per-element ordinal checks written here.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<string>>(this.WordNumbers, other.WordNumbers))
				return false;
			// Settings is compared after the word numbers, so a request differing only in settings
			// fails at this last step.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Settings, other.Settings))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation getTextRangesForWordNumbersResponse.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTextRangesForWordNumbersResponseDto : global::Facility.Core.ServiceDto<GetTextRangesForWordNumbersResponseDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public GetTextRangesForWordNumbersResponseDto()
		{
		}

		/// <summary>
		/// The resource ID.
		/// </summary>
		public global::Torbevex.LibraryResourcesApi.v1.ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The text ranges.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.TextRangeDto> TextRanges { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(GetTextRangesForWordNumbersResponseDto other)
		{
			if (other == null)
				return false;
			// Resource is compared before the list of TextRanges.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource))
				return false;
			// TextRanges holds plain TextRangeDto values rather than ServiceResult entries. Unlike
			// the batch responses, this response has no per-item error slot.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.TextRangeDto>>(this.TextRanges, other.TextRanges))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation lemmaInfo.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class LemmaInfoDto : global::Facility.Core.ServiceDto<LemmaInfoDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public LemmaInfoDto()
		{
		}

		/// <summary>
		/// Holds a plain string with no doc comment. Equivalence compares it ordinally.
		/// </summary>
		public string Reference { get; set; }

		/// <summary>
		/// Holds a label string, also compared ordinally and case-sensitively in IsEquivalentTo.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// Holds a suffix string. An unset Suffix equals only another unset Suffix, and never a set
		/// one.
		/// </summary>
		public string Suffix { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(LemmaInfoDto other)
		{
			if (other == null)
				return false;
			// The three strings are checked in declaration order with ordinal comparison, so
			// "Word" and "word" make two lemmas non-equivalent.
			if (!global::System.String.Equals(this.Reference, other.Reference, global::System.StringComparison.Ordinal))
				return false;
			if (!global::System.String.Equals(this.Label, other.Label, global::System.StringComparison.Ordinal))
				return false;
			// Suffix is checked last. Lemmas that share Reference and Label but differ in Suffix
			// are still distinct.
			if (!global::System.String.Equals(this.Suffix, other.Suffix, global::System.StringComparison.Ordinal))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation lemmaOccurrence.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class LemmaOccurrenceDto : global::Facility.Core.ServiceDto<LemmaOccurrenceDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public LemmaOccurrenceDto()
		{
		}

		/// <summary>
		/// Holds a reference string, compared ordinally.
		/// </summary>
		public string Reference { get; set; }

		/// <summary>
		/// Count is nullable, so "not given" is kept apart from any number, including 0.
		/// </summary>
		public global::System.Nullable<int> Count { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(LemmaOccurrenceDto other)
		{
			if (other == null)
				return false;
			if (!global::System.String.Equals(this.Reference, other.Reference, global::System.StringComparison.Ordinal))
				return false;
			// Presence counts as well as value. A Count of 0 and an unset Count are not
			// equivalent, while 7 and 7 are.
			if (!(this.Count.GetValueOrDefault() == other.Count.GetValueOrDefault() && this.Count.HasValue == other.Count.HasValue))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation lemmaSet.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class LemmaSetDto : global::Facility.Core.ServiceDto<LemmaSetDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public LemmaSetDto()
		{
		}

		/// <summary>
		/// Lemmas and Occurrences are two independent lists. Nothing in this type ties an
		/// occurrence to a lemma entry or requires the lists to have the same length.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.LemmaInfoDto> Lemmas { get; set; }

		/// <summary>
		/// Occurrences can be null independently of Lemmas.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.LemmaOccurrenceDto> Occurrences { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(LemmaSetDto other)
		{
			if (other == null)
				return false;
			// Lemmas is compared first. A mismatch there skips the Occurrences comparison.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.LemmaInfoDto>>(this.Lemmas, other.Lemmas))
				return false;
			// Occurrences is compared through its own helper call, typed for LemmaOccurrenceDto.
			if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues<global::System.Collections.Generic.IReadOnlyList<global::Torbevex.LibraryResourcesApi.v1.LemmaOccurrenceDto>>(this.Occurrences, other.Occurrences))
				return false;
			return true;
		}
	}

	/// <summary>
	/// The DTO for service operation lemmaSetSettings.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class LemmaSetSettingsDto : global::Facility.Core.ServiceDto<LemmaSetSettingsDto>
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		public LemmaSetSettingsDto()
		{
		}

		/// <summary>
		/// A nullable flag, so it has three states: true, false and unset.
		/// </summary>
		public global::System.Nullable<bool> OccurrencesField { get; set; }

		/// <summary>
		/// Checks if the DTO is equivalent to another DTO of the same type.
		/// </summary>
		public override bool IsEquivalentTo(LemmaSetSettingsDto other)
		{
			if (other == null)
				return false;
			// false and null both give false from GetValueOrDefault, but their HasValue differs,
			// so they are not equivalent. true against true passes.
			if (!(this.OccurrencesField.GetValueOrDefault() == other.OccurrencesField.GetValueOrDefault() && this.OccurrencesField.HasValue == other.OccurrencesField.HasValue))
				return false;
			return true;
		}
	}

	/// <summary>
	/// Service errors for LibraryResourcesApi.
	/// </summary>
	public static class LibraryResourcesApiServiceErrors
	{
		/// <summary>
		/// Builds an invalid-request error with a fixed message and returns it without throwing.
		/// The caller decides whether to return it directly or nest it inside another error.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingItems()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Missing items.");
		}

		/// <summary>
		/// Builds an invalid-request error for a single null entry, as opposed to the whole item
		/// list being missing.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestNullItem()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The item must not be null.");
		}

		/// <summary>
		/// "Missing" here and "empty" in the next factory are separate errors with separate
		/// messages, so the caller chooses which case applies.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingResource()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Resource request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyResource()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Resource request is empty.");
		}

		/// <summary>
		/// The id is inserted between single quotes. For example, id R1 gives the message: A
		/// resource with ID 'R1' was not found.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundResourceById(string id)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A resource with ID '" + id + "' was not found.");
		}

		/// <summary>
		/// Has the same shape as the ID-based factory, but looks the resource up by name in the
		/// message.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundResourceByName(string name)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A resource with name '" + name + "' was not found.");
		}

		/// <summary>
		/// Both values are quoted. For example, id R1 with version 2 gives: Resource with ID 'R1'
		/// does not have version '2'.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundResourceVersion(string id, string version)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("Resource with ID '" + id + "' does not have version '" + version + "'.");
		}

		/// <summary>
		/// Builds a not-authorized error rather than a not-found one, naming the resource ID in
		/// quotes.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotAuthorizedResourceById(string id)
		{
			return global::Facility.Core.ServiceErrors.CreateNotAuthorized("Client is not authorized to access resource '" + id + "'.");
		}

		/// <summary>
		/// Builds a not-authorized error with a fixed message that names no resource.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotAuthorizedResourceContent()
		{
			return global::Facility.Core.ServiceErrors.CreateNotAuthorized("Client is not authorized to access resource content.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingArticle()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Article request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyArticle()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Article request is empty.");
		}

		/// <summary>
		/// Wraps innerError. The outer error copies innerError.Code so its category matches the
		/// underlying failure, replaces the message with an article-specific one, and keeps the
		/// original as InnerError. innerError must not be null because its Code is read directly.
		/// For example, a not-found inner error yields an outer error that is also not-found.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateArticleHasBadResource(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The article has an invalid resource.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Has the same wrapping shape as the bad-resource factory above: it keeps the inner code
		/// and nests the inner error, with only the message changed.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateArticleHasBadPosition(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The article has an invalid position.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// string.Format renders special through the enum's ToString, which gives the member name
		/// for a defined value and the number otherwise. resourceId is inserted without quotes.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundArticleBySpecial(global::Torbevex.LibraryResourcesApi.v1.SpecialArticle special, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound(string.Format("A special '{0}' article was not found in resource {1}.", special, resourceId));
		}

		/// <summary>
		/// The name is quoted and the resource ID is not. For example, name Intro with resource R1
		/// gives: An article with name 'Intro' was not found in resource R1.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundArticleByName(string name, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("An article with name '" + name + "' was not found in resource " + resourceId + ".");
		}

		/// <summary>
		/// Same form as the name lookup above, but for an article looked up by its saved string.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundArticleBySaved(string saved, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("An article saved as '" + saved + "' was not found in resource " + resourceId + ".");
		}

		/// <summary>
		/// Builds an invalid-request error rather than a not-found one. It covers a special value
		/// that the request accepts in general but that does not apply to articles.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestSpecialArticle(global::Torbevex.LibraryResourcesApi.v1.SpecialArticle special)
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest(string.Format("The special '{0}' is not valid for articles.", special));
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingPosition()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Position request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyPosition()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Position request is empty.");
		}

		/// <summary>
		/// Wraps an inner error for a position whose resource part failed. The inner code is kept,
		/// so the outer error reports the same category.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreatePositionHasBadResource(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The position has an invalid resource.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Uses the same code-keeping wrap as the other position errors, here for a failing article
		/// part.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreatePositionHasBadArticle(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The position has an invalid article.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Uses the same code-keeping wrap, for a failing milestone part of a position.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreatePositionHasBadMilestone(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The position has an invalid milestone.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Uses the same code-keeping wrap, for a failing text range part of a position.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreatePositionHasBadTextRange(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The position has an invalid text range.",
				InnerError = innerError
			};
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundPositionBySaved(string saved, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A position saved as '" + saved + "' was not found in resource " + resourceId + ".");
		}

		/// <summary>
		/// The int is formatted into the message. For example, offset 42 in resource R1 gives: A
		/// position at indexed offset '42' was not found in resource R1.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundPositionByIndexedOffset(int indexedOffset, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound(string.Format("A position at indexed offset '{0}' was not found in resource {1}.", indexedOffset, resourceId));
		}

		/// <summary>
		/// The parameter order is version first, then resource ID, which is the reverse of
		/// CreateNotFoundResourceVersion. Callers must pass the arguments in this order, or the
		/// message will name them the wrong way round.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundIndexedVersion(string resourceVersion, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("The indexed version '" + resourceVersion + "' for resource '" + resourceId + "' was not found.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingTextRange()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Text range request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyTextRange()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Text range request is empty.");
		}

		/// <summary>
		/// Wraps an inner error for a text range whose resource failed, keeping the inner code.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateTextRangeHasBadResource(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The text range has an invalid resource.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Wraps an inner error for a text range whose article failed, keeping the inner code.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateTextRangeHasBadArticle(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The text range has an invalid article.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Wraps an inner error for a text range whose position failed, keeping the inner code.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateTextRangeHasBadPosition(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The text range has an invalid position.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Wraps an inner error for a text range whose milestone failed, keeping the inner code.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateTextRangeHasBadMilestone(global::Facility.Core.ServiceErrorDto innerError)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The text range has an invalid milestone.",
				InnerError = innerError
			};
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundTextRangeBySaved(string saved, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A text range saved as '" + saved + "' was not found in resource " + resourceId + ".");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundTextRangeByIndexedOffset(int indexedOffset, string resourceId)
		{
			// Same format as the position version. For example, offset 42 in resource R1 gives: A
			// text range at indexed offset '42' was not found in resource R1.
			return global::Facility.Core.ServiceErrors.CreateNotFound(string.Format("A text range at indexed offset '{0}' was not found in resource {1}.", indexedOffset, resourceId));
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundTextRangeNotSupported(string resourceId)
		{
			// Lack of support for text ranges is reported as not-found rather than
			// invalid-request, with the resource ID quoted.
			return global::Facility.Core.ServiceErrors.CreateNotFound("Resource '" + resourceId + "' does not support text ranges.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestTextRangeOperationMissingKind()
		{
			// Builds an invalid-request error for an operation that has no kind at all. The next
			// factory covers a kind that is present but not accepted.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Text range operation missing 'kind'.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestTextRangeOperationInvalidKind(global::Torbevex.LibraryResourcesApi.v1.TextRangeOperationKind kind)
		{
			// The kind enum is formatted by its ToString and follows a colon, with no quotes and
			// no closing period.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest(string.Format("Text range operation has invalid 'kind': {0}", kind));
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestTextRangeTransformInvalidKind(global::Torbevex.LibraryResourcesApi.v1.TextRangeTransformKind kind)
		{
			// Parallel to the operation-kind error, but for transforms, which have their own enum
			// type.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest(string.Format("Text range transform has invalid 'kind': {0}", kind));
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestTextRangeTruncateEmpty()
		{
			// Builds an invalid-request error for truncate settings that were supplied but contain
			// nothing.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Truncate settings are empty.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingContentsEntry()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Contents entry request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyContentsEntry()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Contents entry request is empty.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateContentsEntryHasBadResource(global::Facility.Core.ServiceErrorDto innerError)
		{
			// Wraps an inner error for a contents entry whose resource failed, copying the inner
			// code so the error category is preserved.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The contents entry has an invalid resource.",
				InnerError = innerError
			};
		}

		public static global::Facility.Core.ServiceErrorDto CreateContentsEntryHasBadPosition(global::Facility.Core.ServiceErrorDto innerError)
		{
			// Wraps an inner error for a contents entry whose position failed, with the same
			// code-copying rule.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The contents entry has an invalid position.",
				InnerError = innerError
			};
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundContentsEntryById(string id, string resourceId)
		{
			// Both the entry ID and the resource ID appear in the message. Only the entry ID is
			// quoted.
			return global::Facility.Core.ServiceErrors.CreateNotFound("A contents entry with ID '" + id + "' was not found in resource " + resourceId + ".");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundContentsEntryBySpecial(global::Torbevex.LibraryResourcesApi.v1.SpecialContentsEntry special, string resourceId)
		{
			// Formats the SpecialContentsEntry enum by its ToString. The enum type differs from
			// the one used for articles and milestones, so the specials are kept separate.
			return global::Facility.Core.ServiceErrors.CreateNotFound(string.Format("A special '{0}' contents entry was not found in resource {1}.", special, resourceId));
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundContentsEntryBySaved(string saved, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A contents entry saved as '" + saved + "' was not found in resource " + resourceId + ".");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundContentsEntryByPosition(string savedPosition)
		{
			// Takes only the saved position string. The message names no resource, unlike most
			// lookups here.
			return global::Facility.Core.ServiceErrors.CreateNotFound("A contents entry was not found at position '" + savedPosition + "'.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestSpecialContentsEntry(global::Torbevex.LibraryResourcesApi.v1.SpecialContentsEntry special)
		{
			// Builds an invalid-request error for a contents-entry special that does not apply
			// here, mirroring the article and milestone versions.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest(string.Format("The special '{0}' is not valid for contents entries.", special));
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingMilestone()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Milestone request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyMilestone()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Milestone request is empty.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateMilestoneHasBadResource(global::Facility.Core.ServiceErrorDto innerError)
		{
			// Wraps an inner error for a milestone whose resource failed, keeping the inner code.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The milestone has an invalid resource.",
				InnerError = innerError
			};
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMilestoneIndexFilterRequired()
		{
			// Builds an invalid-request error with a fixed message for a milestone query that
			// lacks an index filter.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("A milestone index filter is required.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneById(string id, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A milestone with ID '" + id + "' was not found in resource " + resourceId + ".");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneBySpecial(global::Torbevex.LibraryResourcesApi.v1.SpecialMilestone special, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound(string.Format("A special '{0}' milestone was not found in resource {1}.", special, resourceId));
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestSpecialMilestone(global::Torbevex.LibraryResourcesApi.v1.SpecialMilestone special)
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest(string.Format("The special '{0}' is not valid for milestones.", special));
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMilestoneBadIndexFilterDataType(string dataTypeName)
		{
			// The data type name is quoted inside the message. For example, Foo gives: The
			// milestone has an invalid index filter data type 'Foo'.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The milestone has an invalid index filter data type '" + dataTypeName + "'.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMilestoneQueryBadReference(string reference)
		{
			// Builds an invalid-request error for a reference that is badly formed, as distinct
			// from the not-found errors for a reference that could not be matched.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The milestone query has an invalid reference '" + reference + "'.");
		}

		/// <summary>
		/// The overload without a resource ID leaves the resource out of the message. The overload
		/// below with resourceId adds it in quotes.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneByMilestoneQueryReference(string savedReference)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A milestone for reference '" + savedReference + "' was not found.");
		}

		/// <summary>
		/// The headword and language are both quoted. For example, headword logos in language grc
		/// gives: A milestone for headword 'logos' (language 'grc') was not found.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneByMilestoneQueryHeadword(string headword, string language)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A milestone for headword '" + headword + "' (language '" + language + "') was not found.");
		}

		/// <summary>
		/// Has the same name as the overload above. The extra resourceId parameter appends the
		/// quoted resource to the message.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneByMilestoneQueryReference(string savedReference, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A milestone for reference '" + savedReference + "' was not found in resource '" + resourceId + "'.");
		}

		/// <summary>
		/// The three-argument overload adds the quoted resource ID to the headword message.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneByMilestoneQueryHeadword(string headword, string language, string resourceId)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound("A milestone for headword '" + headword + "' (language '" + language + "') was not found in resource '" + resourceId + "'.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundMilestoneByTextRange()
		{
			// Builds a not-found error with a fixed message, carrying no text range details.
			return global::Facility.Core.ServiceErrors.CreateNotFound("A milestone for the text range was not found.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingBaggage()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Baggage request is missing.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyBaggage()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Baggage request is empty.");
		}

		public static global::Facility.Core.ServiceErrorDto CreateNotFoundBaggageByPath(string baggagePath, string resourceId)
		{
			// The baggage path is quoted and the resource ID is not. For example, path a/b.txt in
			// resource R1 gives: Baggage with file path 'a/b.txt' was not found in resource R1.
			return global::Facility.Core.ServiceErrors.CreateNotFound("Baggage with file path '" + baggagePath + "' was not found in resource " + resourceId + ".");
		}

		public static global::Facility.Core.ServiceErrorDto CreateBaggageHasBadResource(global::Facility.Core.ServiceErrorDto innerError)
		{
			// Like the other wrappers, this one reads innerError.Code directly, so innerError must
			// not be null.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The baggage has an invalid resource.",
				InnerError = innerError
			};
		}

		/// <summary>
		/// Keeps the inner code and builds the message from the item index and the inner message.
		/// For example, index 3 with inner message Boom gives: Unexpected failure at item index 3:
		/// Boom. The inner error is also kept whole as InnerError.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateUnexpectedBatchItemFailure(global::Facility.Core.ServiceErrorDto innerError, int itemIndex)
		{
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = string.Format("Unexpected failure at item index {0}: {1}", itemIndex, innerError.Message),
				InnerError = innerError
			};
		}
	}

	#pragma warning restore 219
}
