using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A column of translations or text.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentColumnDto : ServiceDto<TextAlignmentColumnDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentColumnDto"/>.
		/// </summary>
		public TextAlignmentColumnDto() {}

		/// <summary>
		/// Either translation line or original line.
		/// </summary>
		public TextAlignmentContainerDto Container { get; set; }

		/// <summary>
		/// Reference indicator text and reference.
		/// </summary>
		public TextAlignmentReferenceIndicatorColumnDto ReferenceIndicator { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentColumnDto other)
		{
			return other != null &&
				ServiceDataUtility.AreEquivalentDtos(Container, other.Container) &&
				ServiceDataUtility.AreEquivalentDtos(ReferenceIndicator, other.ReferenceIndicator);
		}
	}
}
