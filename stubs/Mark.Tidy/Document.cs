// Stand-in for Mark.Tidy's Document (the wrapper of the native libtidy, which no registry serves): the members 025's
// HtmlToRichText calls. CleanAndRepair parses the markup with HtmlAgilityPack (nested tags fixed, open tags closed at
// the end), Save writes it back (empty elements closed as XHTML when OutputXhtml is set; only the body's content when
// OutputBodyOnly is Yes, or Auto and the input was a fragment). As Tidy's clean-up does, runs of white space in text
// become one space (not inside pre, script, style or textarea), and white space at the start or end of a block's
// content or beside a block element is dropped.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Mark.Tidy
{
	/// <summary>
	/// A three-state option of Tidy.
	/// </summary>
	public enum AutoBool
	{
		No,
		Yes,
		Auto,
	}

	/// <summary>
	/// An HTML document to be cleaned and repaired.
	/// </summary>
	public class Document : IDisposable
	{
		public Document(string html)
		{
			m_html = html ?? throw new ArgumentNullException(nameof(html));
		}

		public bool ShowWarnings { get; set; }

		public bool Quiet { get; set; }

		public bool OutputXhtml { get; set; }

		public int WrapAt { get; set; }

		public bool ForceOutput { get; set; }

		public AutoBool OutputBodyOnly { get; set; }

		/// <summary>
		/// Parses the markup, fixing nested and unclosed tags.
		/// </summary>
		public void CleanAndRepair()
		{
			var document = new HtmlDocument
			{
				OptionFixNestedTags = true,
				OptionAutoCloseOnEnd = true,
				OptionWriteEmptyNodes = OutputXhtml,
			};
			document.LoadHtml(m_html);
			foreach (HtmlTextNode node in document.DocumentNode.Descendants().OfType<HtmlTextNode>().ToList())
			{
				if (node.Ancestors().Any(x => s_keptWhiteSpaceTags.Contains(x.Name)))
					continue;
				string text = Regex.Replace(node.Text, "[ \t\r\n\f]+", " ");
				if (IsBlockEdge(node.PreviousSibling, node.ParentNode))
					text = text.TrimStart(' ');
				if (IsBlockEdge(node.NextSibling, node.ParentNode))
					text = text.TrimEnd(' ');
				if (text.Length == 0)
					node.Remove();
				else
					node.Text = text;
			}
			m_document = document;
		}

		/// <summary>
		/// Returns the repaired markup.
		/// </summary>
		public string Save()
		{
			if (m_document == null)
				return m_html;

			HtmlNode body = m_document.DocumentNode.SelectSingleNode("//body");
			bool isFragment = m_document.DocumentNode.SelectSingleNode("//html") == null;
			bool bodyOnly = OutputBodyOnly == AutoBool.Yes || (OutputBodyOnly == AutoBool.Auto && isFragment);
			if (bodyOnly && body != null)
				return body.InnerHtml;
			if (bodyOnly)
			{
				HtmlNode head = m_document.DocumentNode.SelectSingleNode("//head");
				head?.Remove();
			}
			return m_document.DocumentNode.OuterHtml;
		}

		public void Dispose()
		{
			m_document = null;
		}

		// True when a text node beside this sibling (or, with none, at this end of its parent's content) meets a block.
		static bool IsBlockEdge(HtmlNode sibling, HtmlNode parent)
		{
			HtmlNode node = sibling ?? parent;
			return (sibling == null || node.NodeType == HtmlNodeType.Element) && !s_inlineTags.Contains(node.Name);
		}

		static readonly string[] s_keptWhiteSpaceTags = { "pre", "script", "style", "textarea" };
		static readonly string[] s_inlineTags = { "a", "abbr", "acronym", "b", "bdo", "big", "br", "cite", "code", "dfn", "em", "font", "i", "img", "input", "kbd", "label", "q", "s", "samp", "select", "small", "span", "strike", "strong", "sub", "sup", "textarea", "tt", "u", "var" };

		readonly string m_html;
		HtmlDocument m_document;
	}
}
