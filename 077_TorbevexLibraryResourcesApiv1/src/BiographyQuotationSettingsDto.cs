using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiographyQuotationSettingsDto : ServiceDto<BiographyQuotationSettingsDto>
	{
		public BiographyQuotationSettingsDto()
		{
		}
		/// <summary>
		/// Get or set the Location field.
		/// </summary>
		public bool? LocationField { get; set; }
		/// <summary>
		/// Get or set the Importance field.
		/// </summary>
		public bool? ImportanceField { get; set; }

		public override bool IsEquivalentTo(BiographyQuotationSettingsDto? other) => other is object &&
			LocationField == other.LocationField &&
			ImportanceField == other.ImportanceField;
	}
}
