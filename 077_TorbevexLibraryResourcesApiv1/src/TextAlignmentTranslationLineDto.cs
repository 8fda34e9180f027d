using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The translation line.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentTranslationLineDto : ServiceDto<TextAlignmentTranslationLineDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentTranslationLineDto"/>.
		/// </summary>
		public TextAlignmentTranslationLineDto() {}

		/// <summary>
		/// Whether or not the cell represents an excuse.
		/// </summary>
		public bool? IsExcuse { get; set; }

		/// <summary>
		/// Whether or not the word is an idiom.
		/// </summary>
		public bool? IsIdiom { get; set; }

		/// <summary>
		/// The translation line word offset in the indexed version of the verse.
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// The translation line word length in the indexed version of the verse.
		/// </summary>
		public int? IndexedLength { get; set; }

		/// <summary>
		/// The plain text of the translation line word.
		/// </summary>
		public string WordText { get; set; }

		/// <summary>
		/// The rich text representation of the translation line word.
		/// </summary>
		public string WordRichTextXml { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentTranslationLineDto other)
		{
			if (other == null)
				return false;
			if (IsExcuse != other.IsExcuse)
				return false;
			if (IsIdiom != other.IsIdiom)
				return false;
			if (IndexedOffset != other.IndexedOffset)
				return false;
			if (IndexedLength != other.IndexedLength)
				return false;
			if (WordText != other.WordText)
				return false;
			if (WordRichTextXml != other.WordRichTextXml)
				return false;

			return true;
		}
	}
}
