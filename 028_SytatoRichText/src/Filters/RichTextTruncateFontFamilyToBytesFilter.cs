/*
 * Shortens a content element's font family so its UTF-8 encoding fits a byte limit given at
 * construction, yielding a clone only when characters are actually cut.
 */
using System.Collections.Generic;
using System.Text;

namespace Sytato.RichText.Filters
{
	public class RichTextTruncateFontFamilyToBytesFilter : RichTextFilter
	{
		public RichTextTruncateFontFamilyToBytesFilter(int bytes)
		{
			m_bytesLimit = bytes;
		}

		protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
		{
			foreach (RichTextElement element in seqRichText)
			{
				bool doneTruncation = false;
				RichTextContent contentAsContent = element as RichTextContent;

				if (contentAsContent != null)
				{
					string fontFamily = contentAsContent.FontFamily;

					if (fontFamily != null)
					{
						int         length      = 0;
						char[]      charArray   = new char[1];
						int         i           = 0;

						foreach (char charThis in fontFamily)
						{
							charArray[0] = charThis;
							// Example with limit 4 and "aé€": a adds 1, é adds 2 for 3, € adds 3
							// for 6, which overshoots, so i steps back from 3 to 2.
							length += Encoding.UTF8.GetByteCount(charArray);

							i++;

							// An exact fit keeps the current char; an overshoot drops it by
							// undoing the increment.
							if (length == m_bytesLimit)
								break;

							if (length > m_bytesLimit)
							{
								i--;
								break;
							}
						}

						// i equals the length when the whole name fits, so no clone is made; a
						// limit of zero or less yields an empty family.
						if (i < fontFamily.Length)
						{
							RichTextContent contentSub = contentAsContent.Clone();
							contentSub.FontFamily = fontFamily.Substring(0, i);
							yield return contentSub;

							doneTruncation = true;
						}
					}
				}

				if (! doneTruncation)
					yield return element;
			}
		}

		private readonly int m_bytesLimit;
	}
}
