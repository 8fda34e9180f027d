using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Either translation line or original line.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentContainerDto : ServiceDto<TextAlignmentContainerDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentContainerDto"/>.
		/// </summary>
		public TextAlignmentContainerDto() {}

		/// <summary>
		/// A numeric identifier.
		/// </summary>
		public int? Identifier { get; set; }

		/// <summary>
		/// The translation line.
		/// </summary>
		public TextAlignmentTranslationLineDto TranslationLine { get; set; }

		/// <summary>
		/// The original line.
		/// </summary>
		public TextAlignmentOriginalLineDto OriginalLine { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentContainerDto other)
		{
			if (other == null)
				return false;
			if (Identifier != other.Identifier)
				return false;
			if (!ServiceDataUtility.AreEquivalentDtos(TranslationLine, other.TranslationLine))
				return false;
			if (!ServiceDataUtility.AreEquivalentDtos(OriginalLine, other.OriginalLine))
				return false;

			return true;
		}
	}
}
