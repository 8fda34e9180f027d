using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving a list of pronunciations resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPronunciationsResourcesResponseDto : ServiceDto<GetPronunciationsResourcesResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetPronunciationsResourcesResponseDto"/> class.
		/// </summary>
		public GetPronunciationsResourcesResponseDto()
		{
		}

		/// <summary>
		/// The list of pronunciation resources.
		/// </summary>
		public IReadOnlyList<PronunciationsResourceDto> Items { get; set; }

		/// <summary>
		/// The next page token used to get additional responses.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetPronunciationsResourcesResponseDto other)
		{
			// Equivalence depends on the pronunciation resource list, compared by content in
			// order, and on the Next token; the same items with a different token are not
			// equivalent.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && Next == other.Next;
		}
	}
}
