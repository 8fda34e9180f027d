using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve content units.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetContentUnitsRequestDto : ServiceDto<GetContentUnitsRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetContentUnitsRequestDto"/> class.
		/// </summary>
		public GetContentUnitsRequestDto()
		{
		}

		/// <summary>
		/// The range of text to get content units within.
		/// </summary>
		public TextRangeIdDto TextRange { get; set; }

		/// <summary>
		/// The maximum number of items to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The index of the first item to return based on the sorted order.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetContentUnitsRequestDto other)
		{
			// A null other is never equivalent. TextRange is compared by content through the
			// shared DTO helper, while Limit and Offset use lifted nullable equality, so an unset
			// value equals only another unset value and never equals zero.
			return other is object && ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange) && Limit == other.Limit && Offset == other.Offset;
		}
	}
}
