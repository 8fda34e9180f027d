/*
 * Builds a syntax query template from an XML document. Create first checks that the root, query
 * and UI elements are all present, then reads the template name and parses the embedded query
 * through SyntaxQuery.Create. The caller's template id is used both for the template Id and for
 * parsing the query, and the resource id is then written onto the parsed query. The UI element is
 * kept as an XElement for the user interface to read.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Syntax
{
	[ObjectiveCVisible]
	public class SyntaxQueryTemplate
    {
        private const string c_strTemplateInterfaceElementName = "template-ui";
        private const string c_strTemplateRootElementName = "syntax-query-template";
        private const string c_strExceptionString = "Invalid Syntax Query Template. Missing '{0}' element.";

		public string Name { get; set; }
		public SyntaxQuery Query { get; set; }
		public XElement UserInterface { get; set; }
		public string Id { get; set; }

		/// <summary>
		/// Builds a template from XML whose root must be "syntax-query-template" and which must
		/// contain a "template-ui" element and a "zenmevio-syntax-database-query" element anywhere below
		/// it.
		/// </summary>
		public static SyntaxQueryTemplate Create(string strTemplateId, XDocument templateXml, string strResourceId)
        {
			// verify everything we need is there.
			var elemTemplateRoot = templateXml.Element(c_strTemplateRootElementName);
			// Descendants searches the whole document, so the UI and query elements may be nested
			// at any depth; only the first match of each is used.
			var elemTemplateUI = templateXml.Descendants(c_strTemplateInterfaceElementName).FirstOrDefault();
			var elemSyntaxQuery = templateXml.Descendants("zenmevio-syntax-database-query").FirstOrDefault();

			// The checks run in the order root, query, UI, and the first missing element is
			// reported by name in the exception message.
			if (elemTemplateRoot == null)
				throw new Exception(string.Format(c_strExceptionString, c_strTemplateRootElementName));

			if (elemSyntaxQuery == null)
                throw new Exception(string.Format(c_strExceptionString, "zenmevio-syntax-database-query"));

			if (elemTemplateUI == null)
				throw new Exception(string.Format(c_strExceptionString, c_strTemplateInterfaceElementName));

			// A missing name attribute gives an empty string rather than null.
			var strTemplateName = (string)elemTemplateRoot.Attribute("name") ?? string.Empty;

			var query = new SyntaxQueryTemplate
            {
				Query = SyntaxQuery.Create(elemSyntaxQuery.CreateReader(), strTemplateId),
				UserInterface = elemTemplateUI,
				Name = strTemplateName,
				Id = strTemplateId
			};

			// The resource id is set after parsing, so the query carries it alongside the template
			// id it was created with.
			query.Query.ResourceId = strResourceId;

			return query;
		}
	}
}
