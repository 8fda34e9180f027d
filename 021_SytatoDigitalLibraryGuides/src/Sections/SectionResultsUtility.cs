using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Helpers for the results the sections show.
	/// </summary>
	public static class SectionResultsUtility
	{
		/// <summary>
		/// Splits results into the items shown at first (the first <see cref="PrimaryItemCount"/>) and the additional
		/// items shown on request; each is null when it would be empty.
		/// </summary>
		public static void SplitForDisplay<T>(IList<T> items, out ReadOnlyCollection<T> primaryItems, out ReadOnlyCollection<T> additionalItems)
		{
			primaryItems = items != null && items.Count > 0 ? items.Take(PrimaryItemCount).ToList().AsReadOnly() : null;
			additionalItems = items != null && items.Count > PrimaryItemCount ? items.Skip(PrimaryItemCount).ToList().AsReadOnly() : null;
		}

		/// <summary>
		/// The number of results shown at first.
		/// </summary>
		public const int PrimaryItemCount = 5;

		/// <summary>
		/// The rich text of a word sense inside a paragraph: the title (when given), the sense's label in bold and its
		/// definition after a dash (when it has one).
		/// </summary>
		public static IEnumerable<RichTextElement> CreateWordSenseRichText(WordSense wordSense, string strTitle)
		{
			if (wordSense == null)
				throw new System.ArgumentNullException("wordSense");

			var elements = new List<RichTextElement>();
			if (!string.IsNullOrEmpty(strTitle))
				elements.Add(new RichTextRun { Text = strTitle + " " });
			elements.Add(new RichTextRun { Text = wordSense.Label, FontBold = true });
			if (!string.IsNullOrEmpty(wordSense.Definition))
				elements.Add(new RichTextRun { Text = " \u2014 " + wordSense.Definition });
			return elements;
		}
	}
}
