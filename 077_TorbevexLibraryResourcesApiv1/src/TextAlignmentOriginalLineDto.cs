using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The original line.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentOriginalLineDto : ServiceDto<TextAlignmentOriginalLineDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentOriginalLineDto"/>.
		/// </summary>
		public TextAlignmentOriginalLineDto() {}

		/// <summary>
		/// The cell reference information.
		/// </summary>
		public TextAlignmentCellReferenceDto CellReference { get; set; }

		/// <summary>
		/// Whether or not the cell represents an excuse.
		/// </summary>
		public bool? IsExcuse { get; set; }

		/// <summary>
		/// The words of the original line.
		/// </summary>
		public IReadOnlyList<TextAlignmentOriginalWordDto> Words { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentOriginalLineDto other)
		{
			if (other == null)
				return false;
			if (!ServiceDataUtility.AreEquivalentDtos(CellReference, other.CellReference))
				return false;
			if (IsExcuse != other.IsExcuse)
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(Words, other.Words))
				return false;

			return true;
		}
	}
}
