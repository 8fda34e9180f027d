using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for reading XML, mostly forward-only with <see cref="XmlReader"/>.
	/// </summary>
	public static class XmlUtility
	{
		/// <summary>
		/// Enumerates the child nodes of the element the reader is on (comments and processing instructions are skipped;
		/// whitespace only with <see cref="XmlReadChildNodesOptions.IncludeWhitespace"/>). A child element comes as a
		/// reader over its subtree, positioned on the element, which may be read as far as wanted and disposed; a text
		/// node comes as the reader itself. After the enumeration the reader is past the element's end.
		/// </summary>
		public static XmlChildNodeCollection ReadChildNodes(this XmlReader reader)
		{
			return ReadChildNodes(reader, XmlReadChildNodesOptions.None);
		}

		public static XmlChildNodeCollection ReadChildNodes(this XmlReader reader, XmlReadChildNodesOptions options)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			return new XmlChildNodeCollection(reader, options);
		}

		/// <summary>
		/// Calls the action for each child node (see <see cref="ReadChildNodes(XmlReader)"/>).
		/// </summary>
		public static void ForEachChildNode(this XmlReader reader, Action<XmlReader> action)
		{
			ForEachChildNode(reader, XmlReadChildNodesOptions.None, action);
		}

		public static void ForEachChildNode(this XmlReader reader, XmlReadChildNodesOptions options, Action<XmlReader> action)
		{
			using (var children = ReadChildNodes(reader, options))
			{
				foreach (XmlReader child in children)
					action(child);
			}
		}

		/// <summary>
		/// Returns the result of the function for each child node (see <see cref="ReadChildNodes(XmlReader)"/>).
		/// </summary>
		public static List<T> SelectChildNodes<T>(this XmlReader reader, Func<XmlReader, T> selector)
		{
			var results = new List<T>();
			ForEachChildNode(reader, child => results.Add(selector(child)));
			return results;
		}

		/// <summary>
		/// Returns the concatenated text of the element the reader is on and moves past its end.
		/// </summary>
		public static string ReadInnerText(this XmlReader reader)
		{
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return "";
			}

			var sb = new StringBuilder();
			int nDepth = reader.Depth;
			while (reader.Read() && reader.Depth > nDepth)
			{
				if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA ||
					reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.SignificantWhitespace)
					sb.Append(reader.Value);
			}
			reader.Read();
			return sb.ToString();
		}

		/// <summary>
		/// Returns the xml:lang in scope (from the node or its nearest ancestor), or null.
		/// </summary>
		public static string GetXmlLang(this XmlReader reader)
		{
			return string.IsNullOrEmpty(reader.XmlLang) ? null : reader.XmlLang;
		}

		public static string GetXmlLang(this XmlElement element)
		{
			for (XmlNode node = element; node != null; node = node.ParentNode)
			{
				XmlAttribute attribute = node.Attributes != null ? node.Attributes["xml:lang"] : null;
				if (attribute != null)
					return attribute.Value;
			}
			return null;
		}

		public static string GetXmlLang(this XPathNavigator navigator)
		{
			return string.IsNullOrEmpty(navigator.XmlLang) ? null : navigator.XmlLang;
		}

		public static string GetXmlLang(this XElement element)
		{
			XName name = XNamespace.Xml + "lang";
			XElement elemLang = element.AncestorsAndSelf().FirstOrDefault(x => x.Attribute(name) != null);
			return elemLang != null ? elemLang.Attribute(name).Value : null;
		}

		/// <summary>
		/// Escapes text for a double- or single-quoted attribute value.
		/// </summary>
		public static string EncodeAttributeValue(string value)
		{
			return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
		}

		/// <summary>
		/// Splits a whitespace-separated attribute value (such as an NMTOKENS list) into its parts.
		/// </summary>
		public static string[] SplitAttributeValue(string value)
		{
			return value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Removes characters that XML 1.0 does not allow (most control characters and unpaired surrogates).
		/// </summary>
		public static string RemoveIllegalUnicodeCharacters(string value)
		{
			var sb = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				char ch = value[i];
				if (char.IsHighSurrogate(ch) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]))
					sb.Append(ch).Append(value[++i]);
				else if (XmlConvert.IsXmlChar(ch))
					sb.Append(ch);
			}
			return sb.Length == value.Length ? value : sb.ToString();
		}
	}

	/// <summary>
	/// The child nodes of an element, read once, from <see cref="XmlUtility.ReadChildNodes(XmlReader)"/>. Disposing it
	/// skips any children not yet read.
	/// </summary>
	public sealed class XmlChildNodeCollection : IEnumerable<XmlReader>, IDisposable
	{
		internal XmlChildNodeCollection(XmlReader reader, XmlReadChildNodesOptions options)
		{
			m_reader = reader;
			m_options = options;
		}

		public IEnumerator<XmlReader> GetEnumerator()
		{
			if (m_bStarted)
				throw new InvalidOperationException("The child nodes can be read only once.");
			m_bStarted = true;

			m_reader.MoveToContent();
			if (m_reader.NodeType != XmlNodeType.Element)
				throw new InvalidOperationException("The reader is not on an element.");
			m_nDepth = m_reader.Depth;
			if (m_reader.IsEmptyElement)
			{
				m_reader.Read();
				m_bDone = true;
				yield break;
			}

			m_reader.Read();
			while (m_reader.NodeType != XmlNodeType.EndElement && !m_reader.EOF)
			{
				switch (m_reader.NodeType)
				{
				case XmlNodeType.Element:
					using (XmlReader child = m_reader.ReadSubtree())
					{
						child.MoveToContent();
						yield return child;
					}
					// the parent reader is now on the child's end (or the empty child)
					m_reader.Read();
					break;

				case XmlNodeType.Text:
				case XmlNodeType.CDATA:
					yield return m_reader;
					m_reader.Read();
					break;

				case XmlNodeType.Whitespace:
				case XmlNodeType.SignificantWhitespace:
					if ((m_options & XmlReadChildNodesOptions.IncludeWhitespace) != 0)
						yield return m_reader;
					m_reader.Read();
					break;

				default:
					m_reader.Read();
					break;
				}
			}
			m_reader.Read();
			m_bDone = true;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Skips the rest of the element when it was not read to the end.
		/// </summary>
		public void Dispose()
		{
			if (!m_bDone)
			{
				m_bDone = true;
				if (!m_bStarted)
				{
					m_reader.Skip();
				}
				else
				{
					while (!m_reader.EOF && !(m_reader.NodeType == XmlNodeType.EndElement && m_reader.Depth == m_nDepth))
						m_reader.Read();
					m_reader.Read();
				}
			}
		}

		readonly XmlReader m_reader;
		readonly XmlReadChildNodesOptions m_options;
		int m_nDepth;
		bool m_bStarted;
		bool m_bDone;
	}
}
