using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The reference entities found.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class FindReferenceEntitiesResponseDto : ServiceDto<FindReferenceEntitiesResponseDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="FindReferenceEntitiesResponseDto"/> type.
		/// </summary>
		public FindReferenceEntitiesResponseDto()
		{
		}

		/// <summary>
		/// The items requested.
		/// </summary>
		public IReadOnlyList<ReferenceEntityDto>? Items { get; set; }

		/// <summary>
		/// An opaque string that can be passed in a subsequent request to retrieve the next page of data.
		/// </summary>
		public string? Next { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(FindReferenceEntitiesResponseDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && Next == other.Next;
	}
}
