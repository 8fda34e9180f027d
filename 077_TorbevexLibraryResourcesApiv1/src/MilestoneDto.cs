using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Milestone Dto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneDto
		: ServiceDto<MilestoneDto>
	{
		/// <summary>
		/// Id.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Resource.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Text range.
		/// </summary>
		public TextRangeDto TextRange { get; set; }

		/// <summary>
		/// References.
		/// </summary>
		public IReadOnlyList<string> References { get; set; }

		/// <summary>
		/// Headwords.
		/// </summary>
		public IReadOnlyList<string> Headwords { get; set; }

		/// <summary>
		/// Index.
		/// </summary>
		public MilestoneIndexDto Index { get; set; }

		/// <summary>
		/// Reference.
		/// </summary>
		public string Reference { get; set; }

		/// <summary>
		/// Headword.
		/// </summary>
		public string Headword { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(MilestoneDto other)
		{
			return other != null &&
				Id == other.Id &&
				ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) &&
				ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange) &&
				ServiceDataUtility.AreEquivalentFieldValues(References, other.References) &&
				ServiceDataUtility.AreEquivalentFieldValues(Headwords, other.Headwords) &&
				ServiceDataUtility.AreEquivalentDtos(Index, other.Index) &&
				Reference == other.Reference &&
				Headword == other.Headword;
		}
	}
}
