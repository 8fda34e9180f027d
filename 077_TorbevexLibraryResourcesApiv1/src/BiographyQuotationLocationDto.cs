using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// BiographyQuotationLocation data.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiographyQuotationLocationDto : ServiceDto<BiographyQuotationLocationDto>
	{
		public BiographyQuotationLocationDto()
		{
		}
		/// <summary>
		/// Gets or sets a resource identifier
		/// </summary>
		public string? ResourceId { get; set; }
		/// <summary>
		/// Gets or sets a resource version
		/// </summary>
		public string? ResourceVersion { get; set; }
		/// <summary>
		/// Gets or sets a resource title
		/// </summary>
		public string? ResourceTitle { get; set; }
		/// <summary>
		/// Gets or sets a indexed offset
		/// </summary>
		public int? IndexedOffset { get; set; }
		/// <summary>
		/// Gets or sets a indexed length
		/// </summary>
		public int? IndexedLength { get; set; }

		public override bool IsEquivalentTo(BiographyQuotationLocationDto? other) => other is object &&
			ResourceId == other.ResourceId &&
			ResourceVersion == other.ResourceVersion &&
			ResourceTitle == other.ResourceTitle &&
			IndexedOffset == other.IndexedOffset &&
			IndexedLength == other.IndexedLength;
	}
}
