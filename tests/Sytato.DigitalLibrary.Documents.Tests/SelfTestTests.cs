using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// Self-test rich text: a link around plain text becomes an external link; a link around formatted text keeps its link and its span.
		[Fact]
		public void SelfTestRichTextKeepsLinksAroundFormattedText()
		{
			var method = typeof(DocumentManager).Assembly.GetType("Sytato.DigitalLibrary.Documents.SelfTest.SelfTestXmlUtility").GetMethod("GetValueAsRichText", new[] { typeof(XElement) });
			var text = (ReadOnlyCollection<RichTextElement>) method.Invoke(null, new object[] { XElement.Parse("<p>See <a href=\"http://example.com/a\">this</a> and <a href=\"http://example.com/b\"><b>that</b></a></p>") });
			Assert.Equal(new[] { typeof(RichTextRun), typeof(RichTextExternalUriLink), typeof(RichTextEndElement), typeof(RichTextRun), typeof(RichTextUriLink), typeof(RichTextSpan), typeof(RichTextRun), typeof(RichTextEndElement), typeof(RichTextEndElement) },
				text.Select(x => x.GetType()));
			Assert.Equal("this", Assert.Single(text.OfType<RichTextExternalUriLink>()).Text);
		}
	}
}
