using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve nearby contents entries.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyContentsEntriesRequestDto : ServiceDto<GetNearbyContentsEntriesRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetNearbyContentsEntriesRequestDto"/> class.
		/// </summary>
		public GetNearbyContentsEntriesRequestDto()
		{
		}

		/// <summary>
		/// The contents entry to get nearby contents entries for.
		/// </summary>
		public ContentsEntryIdDto Item { get; set; }

		/// <summary>
		/// The limit to use when getting the child contents entries.
		/// </summary>
		public int? ChildLimit { get; set; }

		/// <summary>
		/// The offset to use when getting the child contents entries.
		/// </summary>
		public int? ChildOffset { get; set; }

		/// <summary>
		/// The limit to use when getting the ancestor contents entries.
		/// </summary>
		public int? AncestorLimit { get; set; }

		/// <summary>
		/// The limit to use when getting the previous contents entries.
		/// </summary>
		public int? PreviousLimit { get; set; }

		/// <summary>
		/// The limit to use when getting the next contents entries.
		/// </summary>
		public int? NextLimit { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved contents entry's appearance.
		/// </summary>
		public ContentsEntrySettingsDto Settings { get; set; }

		/// <summary>
		/// Populate nested item fields for retrieved items?
		/// </summary>
		public bool? ItemField { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyContentsEntriesRequestDto other)
		{
			// All six paging values, ChildLimit, ChildOffset, AncestorLimit, PreviousLimit,
			// NextLimit and the ItemField flag, compare by lifted nullable equality, so null never
			// equals zero or false. Item and Settings are compared by content rather than by
			// reference.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Item, other.Item) && ChildLimit == other.ChildLimit && ChildOffset == other.ChildOffset && AncestorLimit == other.AncestorLimit && PreviousLimit == other.PreviousLimit && NextLimit == other.NextLimit && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ItemField == other.ItemField;
		}
	}
}
