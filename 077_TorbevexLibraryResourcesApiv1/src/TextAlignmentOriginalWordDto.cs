using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A word in the original line.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class TextAlignmentOriginalWordDto : ServiceDto<TextAlignmentOriginalWordDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="TextAlignmentOriginalWordDto"/>.
		/// </summary>
		public TextAlignmentOriginalWordDto() {}

		/// <summary>
		/// The word string.
		/// </summary>
		public string Form { get; set; }

		/// <summary>
		/// The word suffix.
		/// </summary>
		public string Suffix { get; set; }

		/// <summary>
		/// The word number.
		/// </summary>
		public string WordNumber { get; set; }

		/// <summary>
		/// The lexical forms.
		/// </summary>
		public IReadOnlyList<string> Lemmas { get; set; }

		/// <summary>
		/// The lexical roots.
		/// </summary>
		public IReadOnlyList<string> Roots { get; set; }

		/// <summary>
		/// The morphological codes of the word.
		/// </summary>
		public IReadOnlyList<string> MorphCodes { get; set; }

		/// <summary>
		/// The Strong's numbers of the word.
		/// </summary>
		public IReadOnlyList<string> StrongsNumbers { get; set; }

		/// <summary>
		/// The Louw-Nida references of the word.
		/// </summary>
		public IReadOnlyList<string> LouwNidaReferences { get; set; }

		/// <summary>
		/// The position of the word in the verse.
		/// </summary>
		public int? VersePosition { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(TextAlignmentOriginalWordDto other)
		{
			if (other == null)
				return false;
			if (Form != other.Form)
				return false;
			if (Suffix != other.Suffix)
				return false;
			if (WordNumber != other.WordNumber)
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(Lemmas, other.Lemmas))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(Roots, other.Roots))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(MorphCodes, other.MorphCodes))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(StrongsNumbers, other.StrongsNumbers))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(LouwNidaReferences, other.LouwNidaReferences))
				return false;
			if (VersePosition != other.VersePosition)
				return false;

			return true;
		}
	}
}
