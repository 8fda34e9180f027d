using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Sytato.Utility;

namespace Sytato.Globalization
{
	public static class XmlMatchLanguageUtility
	{
		/// <summary>
		/// Finds the best match for the culture from a sequence of <c>XmlNode</c>s.
		/// </summary>
		/// <remarks>
		/// The <c>XmlNode</c>s in the <c>XmlNodeList</c> must have an <c>xml:lang</c>
		/// attribute with the language.
		/// </remarks>
		/// <param name="culture">The culture to match.</param>
		/// <param name="nodes">The nodes to be matched.</param>
		/// <returns>The matching node or <c>null</c> if the no match is found.</returns>
		public static XmlNode MatchLanguage(Culture culture, XmlNodeList nodes)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			// Item(0) returning null means the list is empty, so there is nothing to match.
			if (nodes == null || nodes.Item(0) == null)
				return null;

			// Each node is cast to XmlElement, so a list holding any other node type throws.
			return culture.FindBestMatch(nodes.Cast<XmlElement>(), nav => new LanguageName(nav.GetXmlLang()));
		}

		/// <summary>
		/// Finds the best match for the culture from a sequence of <c>XPathNavigator</c>s.
		/// </summary>
		/// <param name="culture">The culture to match.</param>
		/// <param name="nodes">The nodes to be matched.</param>
		/// <returns>The best matching navigator or <c>null</c> if the no match is found.</returns>
		public static XPathNavigator MatchLanguage(Culture culture, XPathNodeIterator nodes)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			// An empty iterator returns null before any matching is attempted.
			if (nodes == null || nodes.Count == 0)
				return null;

			return culture.FindBestMatch(nodes.Cast<XPathNavigator>(), nav => new LanguageName(nav.GetXmlLang()));
		}

		/// <summary>
		/// Finds the best match for the culture from a sequence of <c>XElement</c>s.
		/// </summary>
		/// <remarks>
		/// The <c>XElement</c>s must have an <c>xml:lang</c> attribute.
		/// </remarks>
		/// <param name="culture">The culture to match.</param>
		/// <param name="seqElements">The elements to be matched.</param>
		/// <returns>The matching element or <c>null</c> if the no match is found.</returns>
		public static XElement MatchLanguage(Culture culture, System.Collections.Generic.IEnumerable<XElement> seqElements)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			// Any() enumerates the sequence once here, and FindBestMatch enumerates it again, so a
			// sequence that can only be read once would reach matching already consumed.
			if (seqElements == null || !seqElements.Any())
				return null;

			return culture.FindBestMatch(seqElements, elem => new LanguageName(elem.GetXmlLang()));
		}
	}
}
