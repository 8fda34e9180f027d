using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Detailed information about a resource.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ResourceDetailsDto : ServiceDto<ResourceDetailsDto>
	{
		public ResourceDetailsDto()
		{
		}

		/// <summary>
		/// whether the resource has article content
		/// </summary>
		public bool? HasArticles { get; set; }
		/// <summary>
		/// whether the resource has rich text content
		/// </summary>
		public bool? HasContents { get; set; }
		/// <summary>
		/// whether the resource has text ranges
		/// </summary>
		public bool? HasTextRanges { get; set; }
		/// <summary>
		/// the offset of the longest text range, if any
		/// </summary>
		public int? IndexedOffset { get; set; }
		/// <summary>
		/// the length of the longest text range, if any
		/// </summary>
		public int? IndexedLength { get; set; }
		/// <summary>
		/// the dynamic translations, if any
		/// </summary>
		public IReadOnlyList<string> DynamicTranslations { get; set; }
		/// <summary>
		/// the milestone indexes, if any
		/// </summary>
		public IReadOnlyList<MilestoneIndexDto> MilestoneIndexes { get; set; }
		/// <summary>
		/// display features of the resource
		/// </summary>
		public IReadOnlyList<ResourceDisplayFeature> DisplayFeatures { get; set; }
		/// <summary>
		/// corpus IDs for which word numbers may be available.
		/// </summary>
		public IReadOnlyList<string> WordNumberCorpora { get; set; }
		/// <summary>
		/// details for a reverse interlinear resource
		/// </summary>
		public ReverseInterlinearDetailsDto ReverseInterlinearDetails { get; set; }
		/// <summary>
		/// reverse interlinear resources, if DisplayFeatures contains ReverseInterlinearLines
		/// </summary>
		public IReadOnlyList<ResourceDto> ReverseInterlinears { get; set; }

		public override bool IsEquivalentTo(ResourceDetailsDto other)
		{
			return other != null
				&& HasArticles == other.HasArticles
				&& HasContents == other.HasContents
				&& HasTextRanges == other.HasTextRanges
				&& IndexedOffset == other.IndexedOffset
				&& IndexedLength == other.IndexedLength
				&& ServiceDataUtility.AreEquivalentFieldValues(DynamicTranslations, other.DynamicTranslations)
				&& ServiceDataUtility.AreEquivalentFieldValues(MilestoneIndexes, other.MilestoneIndexes)
				&& ServiceDataUtility.AreEquivalentFieldValues(DisplayFeatures, other.DisplayFeatures)
				&& ServiceDataUtility.AreEquivalentFieldValues(WordNumberCorpora, other.WordNumberCorpora)
				&& ServiceDataUtility.AreEquivalentDtos(ReverseInterlinearDetails, other.ReverseInterlinearDetails)
				&& ServiceDataUtility.AreEquivalentFieldValues(ReverseInterlinears, other.ReverseInterlinears);
		}
	}
}
