/*
 * Checks two things about syntax searches. First, a document created through the class's m_manager
 * is given a query, saved, disposed and reopened by id, and its query must still have the same
 * resource id. Second, the upgrade stylesheet embedded in the documents assembly is loaded as a
 * compiled XSLT. It is run over a version 0.1 query element built in the test, and the output is
 * parsed and checked attribute by attribute. The second test uses no document store.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Sytato.DigitalLibrary.Documents.SyntaxSearch;
using Sytato.DigitalLibrary.Syntax;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	public sealed partial class DocumentsTests
	{
		// A syntax search keeps its query (stored compressed by its manager) across a reopen.
		[Fact]
		public void SyntaxSearchStoresItsQuery()
		{
			var document = (SyntaxSearchDocument) m_manager.CreateNewDocument(SyntaxSearchDocument.DocumentKind);
			document.SetQuery(new SyntaxQuery("Verbs") { ResourceId = "LLS:SYNTAX" });
			document.Save();
			string documentId = document.Info.DocumentId;
			// The document is disposed before reopening, so the assertion reads what was saved
			// under the id rather than the object just edited.
			document.Dispose();
			using (var reopened = m_manager.TryOpenDocument<SyntaxSearchDocument>(documentId))
				Assert.Equal("LLS:SYNTAX", reopened.Query.ResourceId);
		}

		// The import's 0.1 to 0.2 upgrade (the assembly's XSLT) turns an original-text query target into a
		// resource-database one and keeps the rest.
		[Fact]
		public void SyntaxSearchUpgradeTurnsOriginalTextIntoResourceDatabase()
		{
			var transform = new XslCompiledTransform();
			// GetManifestResourceStream returns null when the name matches no embedded resource,
			// and XmlReader.Create then throws on the null stream, so a renamed stylesheet fails
			// here.
			using (Stream stream = typeof(SyntaxSearchDocument).Assembly.GetManifestResourceStream("Sytato.DigitalLibrary.Documents.SyntaxSearch.SyntaxSearch01to02.xslt"))
			using (XmlReader reader = XmlReader.Create(stream))
				transform.Load(reader);
			// The input carries a version, a name, and a query target with a type, a search range
			// and a child clause, so the assertions can tell the one value that changes from the
			// values copied through.
			var old = new XElement("syntax-query", new XAttribute("version", "0.1"), new XAttribute("name", "Verbs"),
				new XElement("query-target", new XAttribute("type", "original-text"), new XAttribute("search-range", "{1-5}"), new XElement("clause")));
			var writer = new StringWriter();
			// The output goes to a StringWriter with no argument list and is parsed back into an
			// XElement, so attributes can be read by name.
			transform.Transform(old.CreateReader(), null, writer);
			XElement upgraded = XElement.Parse(writer.ToString());
			Assert.Equal("0.2", (string) upgraded.Attribute("version"));
			Assert.Equal("Verbs", (string) upgraded.Attribute("name"));
			Assert.Equal("resource-database", (string) upgraded.Element("query-target").Attribute("type"));
			Assert.Equal("{1-5}", (string) upgraded.Element("query-target").Attribute("search-range"));
			Assert.NotNull(upgraded.Element("query-target").Element("clause"));
		}
	}
}
