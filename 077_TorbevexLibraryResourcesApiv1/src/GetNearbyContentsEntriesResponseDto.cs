using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving nearby contents entries.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyContentsEntriesResponseDto : ServiceDto<GetNearbyContentsEntriesResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetNearbyContentsEntriesResponseDto"/> class.
		/// </summary>
		public GetNearbyContentsEntriesResponseDto()
		{
		}

		/// <summary>
		/// The resource that was used to access the contents entry.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The contents entry.
		/// </summary>
		public ContentsEntryDto Item { get; set; }

		/// <summary>
		/// The children.
		/// </summary>
		public IReadOnlyList<ContentsEntryDto> Children { get; set; }

		/// <summary>
		/// Are there more children after those that were returned?
		/// </summary>
		public bool? MoreChildren { get; set; }

		/// <summary>
		/// The ancestors.
		/// </summary>
		public IReadOnlyList<ContentsEntryDto> Ancestors { get; set; }

		/// <summary>
		/// Are there more ancestors before those that were returned?
		/// </summary>
		public bool? MoreAncestors { get; set; }

		/// <summary>
		/// The items that come before the specified contents entry.
		/// </summary>
		public IReadOnlyList<ContentsEntryDto> PreviousItems { get; set; }

		/// <summary>
		/// Are there more previous items before those that were returned?
		/// </summary>
		public bool? MorePrevious { get; set; }

		/// <summary>
		/// The items that come after the specified contents entry.
		/// </summary>
		public IReadOnlyList<ContentsEntryDto> NextItems { get; set; }

		/// <summary>
		/// Are there more next items after those that were returned?
		/// </summary>
		public bool? MoreNext { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyContentsEntriesResponseDto other)
		{
			// The four lists, children, ancestors, previous and next items, are each compared
			// through the field-value helper, so element order matters, and each is followed by
			// its matching More flag. A difference in any one of the ten fields, including a null
			// flag against false, makes the responses non-equivalent.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentDtos(Item, other.Item) && ServiceDataUtility.AreEquivalentFieldValues(Children, other.Children) && MoreChildren == other.MoreChildren && ServiceDataUtility.AreEquivalentFieldValues(Ancestors, other.Ancestors) && MoreAncestors == other.MoreAncestors && ServiceDataUtility.AreEquivalentFieldValues(PreviousItems, other.PreviousItems) && MorePrevious == other.MorePrevious && ServiceDataUtility.AreEquivalentFieldValues(NextItems, other.NextItems) && MoreNext == other.MoreNext;
		}
	}
}
