using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// BiographyQuotation data.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiographyQuotationDto : ServiceDto<BiographyQuotationDto>
	{
		public BiographyQuotationDto()
		{
		}
		/// <summary>
		/// Gets or sets the text of the biography quotation
		/// </summary>
		public string? Text { get; set; }
		/// <summary>
		/// Gets or sets the quotation location
		/// </summary>
		public BiographyQuotationLocationDto? Location { get; set; }
		/// <summary>
		/// Gets or sets the quotation importance
		/// </summary>
		public double? Importance { get; set; }

		public override bool IsEquivalentTo(BiographyQuotationDto? other) => other is object &&
			Text == other.Text &&
			ServiceDataUtility.AreEquivalentDtos(Location, other.Location) &&
			Importance == other.Importance;
	}
}
