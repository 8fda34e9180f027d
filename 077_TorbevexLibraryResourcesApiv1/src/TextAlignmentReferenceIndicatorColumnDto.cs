using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Reference indicator text and reference.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentReferenceIndicatorColumnDto : ServiceDto<TextAlignmentReferenceIndicatorColumnDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentReferenceIndicatorColumnDto"/>.
		/// </summary>
		public TextAlignmentReferenceIndicatorColumnDto() {}

		/// <summary>
		/// Label of the reference indicator.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// Reference of reference indicator.
		/// </summary>
		public string Reference { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentReferenceIndicatorColumnDto other)
		{
			return other != null &&
				Label == other.Label &&
				Reference == other.Reference;
		}
	}
}
