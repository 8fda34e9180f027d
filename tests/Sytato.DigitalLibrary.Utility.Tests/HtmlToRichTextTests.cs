/*
 * Checks HtmlToRichText.Convert on small HTML fragments: CSS sizes and lengths become points,
 * white space collapses except inside pre, and unclosed tags are repaired. Each test converts one
 * string and inspects the flat list of rich-text elements that comes back.
 */
using System.Linq;
using Sytato.DigitalLibrary.Utility;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class HtmlToRichTextTests
	{
		[Fact]
		public void ConvertsAFragmentWithFontSizeAndTrimmedText()
		{
			var elements = HtmlToRichText.Convert("<p><span style=\"font-size:150%\">\r\nabc\r\n</span></p>");

			Assert.IsType<RichTextParagraph>(elements.First());
			var run = elements.OfType<RichTextRun>().Single();
			Assert.Equal("abc", run.Text.Trim());
			// A 150% size gives 18 points, which is 1.5 times a 12-point base.
			Assert.Equal(18.0, elements.OfType<RichTextContent>().Select(x => x.FontSize).First(x => x.HasValue).Value, 6);
		}

		[Fact]
		public void WhiteSpaceInTextCollapsesOutsidePre()
		{
			Assert.Equal("hello world", HtmlToRichText.Convert("<div>\r\n   hello    world \r\n</div>").OfType<RichTextRun>().Single().Text);
			Assert.Equal("a  b", HtmlToRichText.Convert("<pre>a  b</pre>").OfType<RichTextRun>().Single().Text);
		}

		/// <summary>
		/// 9px gives 7.2 points (0.8 per pixel), 2.54cm is one inch of 72 points, 2em is two
		/// 12-point ems, and 1pc is 12. A bare number or "inherit" sets no indent, which the test
		/// reads as 0.
		/// </summary>
		[Theory]
		[InlineData("9px", 7.2)]
		[InlineData("2.54cm", 72)]
		[InlineData("2em", 24)]
		[InlineData("1pc", 12)]
		[InlineData("120", 0)]
		[InlineData("inherit", 0)]
		public void DistancesBecomePoints(string distance, double points)
		{
			var elements = HtmlToRichText.Convert("<p style=\"text-indent:" + distance + "\">abc</p>");

			var paragraph = elements.OfType<RichTextParagraph>().Single();
			// A TextIndent of null counts as 0.
			Assert.Equal(points, paragraph.TextIndent ?? 0, 6);
		}

		[Fact]
		public void UnclosedMarkupIsRepairedBeforeConverting()
		{
			// The second <p> closes the first, so the fragment yields two paragraphs with one run
			// each.
			var elements = HtmlToRichText.Convert("<p>one<p>two");

			Assert.Equal(new[] { "one", "two" }, elements.OfType<RichTextRun>().Select(x => x.Text.Trim()));
			Assert.Equal(2, elements.OfType<RichTextParagraph>().Count());
		}
	}
}
