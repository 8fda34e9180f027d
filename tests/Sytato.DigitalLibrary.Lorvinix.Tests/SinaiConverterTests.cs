/*
 * Converts a small rich text paragraph into the native paragraph list. It checks that each
 * character run takes its formatting from the rich text plus the base format, and that a run
 * inside a link carries a reference.
 */
using System.Linq;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Lorvinix.Tests
{
	public sealed unsafe class SinaiConverterTests
	{
		[Fact]
		public void ParagraphRunsTakeTheirFormatsAndTheDataTheyLieIn()
		{
			// The base format, size 10, is reached through the title's default paragraph style.
			// Runs that set no size inherit it.
			var baseFormat = new CFormat { fFontSize = 10 };
			var style = new CParaStyle { pCharFormat = &baseFormat };
			var title = new CTitle { pDefaultParaStyle = &style };
			var paraList = new CParaList();
			// The elements are a paragraph holding a bold run, then a link with its own run, then
			// the link's end and the paragraph's end.
			var elements = new RichTextElement[]
			{
				new RichTextParagraph(), new RichTextRun { Text = "Hello ", FontBold = true },
				new RichTextLink(), new RichTextRun { Text = "Jn 3:16" }, RichTextEndElement.Instance,
				RichTextEndElement.Instance,
			};

			using (var converter = new RichTextToSinaiConverter(&title))
			{
				converter.Convert(elements, &paraList, &style, &baseFormat);

				Assert.Equal(1, paraList.RunList.nCount);
				var pPara = (CPara*) paraList.RunList.ppItems[0];
				// The link adds no run of its own, so the paragraph holds only the two text runs.
				Assert.Equal(2, pPara->RunList.nCount);
				var pFirst = (CCharRun*) pPara->RunList.ppItems[0];
				var pSecond = (CCharRun*) pPara->RunList.ppItems[1];
				Assert.Equal("Hello ", new string(pFirst->pszText, 0, pFirst->nLength));
				Assert.Equal(1, pFirst->Run.pFormat->bBold);
				Assert.Equal(10, pFirst->Run.pFormat->fFontSize);
				Assert.Equal(0, pFirst->Run.nReferenceCount);
				Assert.Equal("Jn 3:16", new string(pSecond->pszText, 0, pSecond->nLength));
				Assert.Equal(0, pSecond->Run.pFormat->bBold);
				// Only the run inside the link has a reference count of 1. "Hello " is 6
				// characters and "Jn 3:16" is 7, giving the width of 13 checked next.
				Assert.Equal(1, pSecond->Run.nReferenceCount);
				// The paragraph's attributed width is the sum of its runs' (their lengths until laid out).
				Assert.Equal(13, pPara->nAttributedWidth);
				// This is false even though the input begins with a paragraph element.
				Assert.False(converter.HasExplicitStartParagraph());
			}
		}
	}
}
