using System.IO;
using System.Linq;
using System.Xml;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Syntax;
using Sytato.DigitalLibrary.Uris;
using Sytato.RichText;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// dlC jobs whose files are out of the build for now (see the dlC block of Sytato.DigitalLibrary.csproj):
	/// SytatoDlsUri (BetaCodeUtility members), the syntax query (Sytato.Utility.To), LDLS3 XHTML (RichTextFontCapitals.Capitalize).
	/// </summary>
	public class DigitalLibraryCWaitingTests
	{
		[Fact]
		public void SytatoDlsUriParsesOnlyItsScheme()
		{
			Assert.Null(SytatoDlsUri.Parse("http://x"));
			Assert.Equal(SytatoDlsUriKind.NotSupported, SytatoDlsUri.Parse("sytatodls:foo=1").Kind);
		}

		[Fact]
		public void SyntaxQueryBuildsMqlAndKeepsOperators()
		{
			const string xml = "<zenmevio-syntax-database-query name='q'><query resource-id='R'>" +
				"<object type='word' id='w1'><feature-group><feature name='lemma' operator='ne'><value>God</value></feature></feature-group></object>" +
				"</query></zenmevio-syntax-database-query>";
			SyntaxQuery query;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
				query = SyntaxQuery.Create(reader);

			Assert.Contains("operator='ne'", query.ToXml());
			string mql = query.ToMql();
			Assert.StartsWith("SELECT ALL OBJECTS", mql);
			Assert.Contains("[word AS w1 ((lemma <> God))]", mql);

			Assert.Equal(SyntaxFeatureOperator.NotEquals, SyntaxQueryUtility.EmdrosOperatorToSyntaxFeatureOperator("hasnot"));
			Assert.Equal(SyntaxFeatureOperator.Equals, SyntaxQueryUtility.EmdrosOperatorToSyntaxFeatureOperator("unknown"));
		}

		[Fact]
		public void Ldls3XhtmlConvertsToRichText()
		{
			var elements = Ldls3XhtmlToRichText.Convert("<p>In the <b>beginning</b></p>");
			Assert.Single(elements.OfType<RichTextParagraph>());
			Assert.Equal("In the beginning", string.Concat(elements.OfType<RichTextRun>().Select(r => r.Text)));
			Assert.Contains(elements.OfType<RichTextContent>(), e => e.FontBold == true);
		}
	}
}
