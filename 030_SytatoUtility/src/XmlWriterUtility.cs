using System;
using System.Collections.Generic;
using System.Xml;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="XmlWriter"/>. Attributes are given as alternating names and values; a null value omits
	/// the attribute, and a name with the "xml" or "xmlns" prefix is written in its namespace.
	/// </summary>
	public static class XmlWriterUtility
	{
		/// <summary>
		/// Writes the start of an element and its attributes; disposing the result writes the end of the element.
		/// </summary>
		public static Scope WriteScopedElement(this XmlWriter writer, string name, params string[] attributeNamesAndValues)
		{
			// An "xmlns" attribute names the element's own namespace, so the element starts in it.
			writer.WriteStartElement(name, GetDefaultNamespace(attributeNamesAndValues, attributeNamesAndValues.Length));
			WriteAttributes(writer, attributeNamesAndValues, attributeNamesAndValues.Length);
			return Scope.Create(writer.WriteEndElement);
		}

		/// <summary>
		/// Writes the start of the document; disposing the result writes its end.
		/// </summary>
		public static Scope WriteScopedDocument(this XmlWriter writer)
		{
			writer.WriteStartDocument();
			return Scope.Create(writer.WriteEndDocument);
		}

		/// <summary>
		/// Writes a whole element: with an even number of strings they are all attribute names and values; with an odd
		/// number the last one is the element's text.
		/// </summary>
		public static void WriteElement(this XmlWriter writer, string name, params string[] attributeNamesAndValuesAndText)
		{
			int nAttributeCount = attributeNamesAndValuesAndText.Length & ~1;
			writer.WriteStartElement(name, GetDefaultNamespace(attributeNamesAndValuesAndText, nAttributeCount));
			WriteAttributes(writer, attributeNamesAndValuesAndText, nAttributeCount);
			if (nAttributeCount != attributeNamesAndValuesAndText.Length)
				writer.WriteString(attributeNamesAndValuesAndText[nAttributeCount]);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the attribute unless the value is null.
		/// </summary>
		public static void WriteAttribute(this XmlWriter writer, string name, string value)
		{
			if (value == null)
				return;

			int nColon = name.IndexOf(':');
			string strPrefix = nColon == -1 ? null : name.Substring(0, nColon);
			string strLocalName = nColon == -1 ? name : name.Substring(nColon + 1);
			if (strPrefix == "xml")
				writer.WriteAttributeString("xml", strLocalName, c_strXmlNamespace, value);
			else if (strPrefix == "xmlns")
				writer.WriteAttributeString("xmlns", strLocalName, c_strXmlnsNamespace, value);
			else if (strPrefix == null && name == "xmlns")
				writer.WriteAttributeString("xmlns", value);
			else if (strPrefix != null)
				writer.WriteAttributeString(strPrefix, strLocalName, null, value);
			else
				writer.WriteAttributeString(name, value);
		}

		private static void WriteAttributes(XmlWriter writer, IList<string> namesAndValues, int nCount)
		{
			if (nCount % 2 != 0)
				throw new ArgumentException("Attribute names and values must come in pairs.", "namesAndValues");
			for (int i = 0; i < nCount; i += 2)
				WriteAttribute(writer, namesAndValues[i], namesAndValues[i + 1]);
		}

		// The value of an "xmlns" name among the pairs, else null (the namespace in scope).
		private static string GetDefaultNamespace(IList<string> namesAndValues, int nCount)
		{
			for (int i = 0; i + 1 < nCount; i += 2)
			{
				if (namesAndValues[i] == "xmlns")
					return namesAndValues[i + 1];
			}
			return null;
		}

		const string c_strXmlNamespace = "http://www.w3.org/XML/1998/namespace";
		const string c_strXmlnsNamespace = "http://www.w3.org/2000/xmlns/";
	}
}
