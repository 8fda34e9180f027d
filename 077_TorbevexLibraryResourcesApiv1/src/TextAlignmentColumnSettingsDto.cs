using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Text alignment column settings.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentColumnSettingsDto : ServiceDto<TextAlignmentColumnSettingsDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentColumnSettingsDto"/>.
		/// </summary>
		public TextAlignmentColumnSettingsDto() {}

		/// <summary>
		/// Whether or not to include rich text info in the response.
		/// </summary>
		public bool? IncludeRichText { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentColumnSettingsDto other)
		{
			if (other == null)
				return false;
			if (IncludeRichText != other.IncludeRichText)
				return false;

			return true;
		}
	}
}
