using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The cell reference information.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentCellReferenceDto : ServiceDto<TextAlignmentCellReferenceDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentCellReferenceDto"/>.
		/// </summary>
		public TextAlignmentCellReferenceDto() {}

		/// <summary>
		/// The direction of the reference.
		/// </summary>
		public TextAlignmentCellReferenceDirection? Direction { get; set; }

		/// <summary>
		/// Whether the reference is for an adjacent cell.
		/// </summary>
		public bool? IsAdjacentCell { get; set; }

		/// <summary>
		/// The position of the word in the verse.
		/// </summary>
		public int? VersePosition { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentCellReferenceDto other)
		{
			if (other == null)
				return false;
			if (Direction != other.Direction)
				return false;
			if (IsAdjacentCell != other.IsAdjacentCell)
				return false;
			if (VersePosition != other.VersePosition)
				return false;

			return true;
		}
	}
}
