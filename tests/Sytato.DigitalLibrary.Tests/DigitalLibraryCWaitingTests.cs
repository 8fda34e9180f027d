using System.IO;
using System.Xml;
using Sytato.DigitalLibrary.Syntax;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// dlC jobs whose files are out of the build for now (see the dlC block of Sytato.DigitalLibrary.csproj):
	/// the syntax query (Syntax, out of the search block until SyntaxQueryUtility builds).
	/// </summary>
	public class DigitalLibraryCWaitingTests
	{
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
	}
}
