/*
 * Swaps unusable languages on content elements by yielding a clone: an empty language, or one
 * starting with the private-use prefix "x-", becomes "en", and "es-Trad" becomes "es". Elements
 * without a language, non-content elements and all other languages pass through unchanged.
 */
using System.Collections.Generic;
using Sytato.Utility;


namespace Sytato.RichText.Filters
{
	public class RichTextSubstituteInvalidLanguageFilter : RichTextFilter
	{
		public RichTextSubstituteInvalidLanguageFilter()
		{}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			foreach (RichTextElement element in seqRichText)
			{
				RichTextContent content = element as RichTextContent;

				if (content != null)
				{
					if (content.Language.HasValue)
					{
						if (StringUtility.IsNullOrEmpty(content.Language.Value.Language)
							|| StringUtility.StartsWithOrdinal(content.Language.Value.Language, "x-"))
						{
							RichTextContent contentSub = content.Clone();
							contentSub.Language = new LanguageName("en");
							yield return contentSub;
						}
						else if (content.Language.Value.Language == "es-Trad")
						{
							RichTextContent contentSub = content.Clone();
							contentSub.Language = new LanguageName("es");
							yield return contentSub;
						}
						else
						{
							yield return element;
						}
					}
					else
					{
						yield return element;
					}
				}
				else
				{
					yield return element;
				}
			}
		}
	}
}
