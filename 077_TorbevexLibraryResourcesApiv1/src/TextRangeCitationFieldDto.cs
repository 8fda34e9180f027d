using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Citation field information.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextRangeCitationFieldDto : ServiceDto<TextRangeCitationFieldDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextRangeCitationFieldDto"/>.
		/// </summary>
		public TextRangeCitationFieldDto() {}

		/// <summary>
		/// Name of citation field.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Value of citation field.
		/// </summary>
		public string Value { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextRangeCitationFieldDto other)
		{
			return other != null &&
				Name == other.Name &&
				Value == other.Value;
		}
	}
}
