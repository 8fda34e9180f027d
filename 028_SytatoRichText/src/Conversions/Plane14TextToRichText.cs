using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Sytato.Utility;

namespace Sytato.RichText.Conversions
{
	public static class Plane14TextToRichText
	{
		/// <summary>
		/// Converts a string containing a plane 14 language tag into rich text.
		/// </summary>
		/// <param name="strText">The text containing the language tags.</param>
		/// <remarks>An example of a plane 14 language tag is <c><![CDATA[U+E0001 U+E0065 U+E006E U+E007F]]></c>
		/// (language to English, cancel tag).</remarks>
		/// <returns>An lazily evaluated enumerable sequence of <see cref="RichTextRun"/> instances.</returns>
		public static IEnumerable<RichTextElement> Convert(string strText)
		{
			if (String.IsNullOrEmpty(strText))
				yield break;

			int nMatchBoundary = 0; /* End boundary of matched strings not yet included in the result. */
			string strLanguage = null;

			Match match = Plane14Tags.Match(strText);

			while (match.Success)
			{
				string strTag = "";
				int nIdent = TAG_ID_NULL;
				int nMatchIndex = match.Index;

				// Everything up to this offset should be included in the result.
				if (nMatchBoundary < nMatchIndex)
				{
					RichTextRun runRaw = new RichTextRun {
						Language = ToLanguageName(strLanguage),
						Text = strText.Substring(nMatchBoundary, nMatchIndex - nMatchBoundary)
					};
					yield return runRaw;
				}

				nMatchBoundary = (match.Index + match.Length);
				int nLength = match.Length;

				for (int j = 1; j < nLength; j += 2)
				{
					char strChar = (char) (strText[nMatchIndex + j] & 0x007F);

					// Space = 0x20.
					if (strChar < (char) 0x20)
					{
						strTag = "";
						nIdent = strChar;
					}
					else if (strChar == (char) 0x007F) // Delete.
					{
						strTag = "";

						if ((nIdent < 0) || (nIdent == TAG_ID_LANGUAGE))
							strLanguage = null;

						nIdent = TAG_ID_NULL; // Done with this one.
					}
					else
					{
						strTag += strChar;

						if (nIdent == TAG_ID_LANGUAGE)
							strLanguage = strTag;
					}
				}

				// On to the next language...
				match = match.NextMatch();
			}

			// Handle the substring after the last language-containing match.
			int nTextLength = strText.Length;
			if (nMatchBoundary < nTextLength)
			{
				RichTextRun runTail = new RichTextRun {
					Language = ToLanguageName(strLanguage),
					Text = strText.Substring(nMatchBoundary, nTextLength - nMatchBoundary)
				};
				yield return runTail;
			}
		}

        private static LanguageName ? ToLanguageName(string strLanguage)
        {
            return strLanguage == null
                ? (LanguageName?) null
                : strLanguage.Length == 0 ? LanguageName.Neutral : new LanguageName(strLanguage);
        }

		private const int TAG_ID_NULL = -1;
		private const int TAG_ID_LANGUAGE = 1;

		/// <summary>
		/// A run of plane 14 tag characters (U+E0000 to U+E007F), each a surrogate pair whose low
		/// surrogate carries the tag's ASCII value.
		/// </summary>
		internal static readonly Regex Plane14Tags =
			new Regex(@"(?:\uDB40[\uDC00-\uDC7F])+", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
	}
}
