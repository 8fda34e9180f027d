using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// Attributes written directly after a markup marker, with no space between: "#id" sets the
	/// id, "@lang" the language, ".name" adds a style, "?name" or "?name((value))" adds a macro, and
	/// "&gt;", "&lt;", "&gt;&gt;" or "&lt;&lt;" set the direction (left-to-right, right-to-left, or
	/// the embedding forms). Attributes may follow one another directly, and one space after them
	/// is part of the markup; for example "{{?set section::readinglist}}" holds the "set" macro.
	/// </summary>
	public class WikiTextAttributes
	{
		public WikiTextAttributes()
		{
			m_listStyles = new List<string>();
			m_listMacros = new List<WikiTextMacro>();
		}

		/// <summary>
		/// The regex fragment that the line and run types insert where attributes may stand; it
		/// fills the "attributes" group that FromMatch and FromMatchMultiple read, and is one group
		/// so that a following "?" makes all of it optional.
		/// </summary>
		public static string Pattern
		{
			get { return @"(?:(?<attributes>" + c_strAttribute + @"+)\u0020?)"; }
		}

		/// <summary>
		/// The attributes of the last capture of the match's attributes group, or null when it
		/// took no part in the match.
		/// </summary>
		public static WikiTextAttributes FromMatch(Match match)
		{
			Group group = match.Groups[c_strGroupName];
			return group.Success ? FromCapture(group) : null;
		}

		/// <summary>
		/// The attributes of every capture of the match's attributes group, in the order they
		/// occur.
		/// </summary>
		public static WikiTextAttributes[] FromMatchMultiple(Match match)
		{
			return match.Groups[c_strGroupName].Captures.Cast<Capture>().Select(FromCapture).ToArray();
		}

		/// <summary>
		/// The capture these attributes were read from; null for attributes created in code.
		/// </summary>
		public Capture MatchCapture
		{
			get { return m_capture; }
		}

		public string Id { get; set; }

		public string Language { get; set; }

		public WikiTextDirection Direction { get; set; }

		public IList<string> Styles
		{
			get { return m_listStyles; }
		}

		public IList<WikiTextMacro> Macros
		{
			get { return m_listMacros; }
		}

		/// <summary>
		/// The page relationship that the text carries, if any.
		/// </summary>
		public WikiPageRelationship PageRelationship { get; set; }

		#region Private Members
		static WikiTextAttributes FromCapture(Capture capture)
		{
			var attributes = new WikiTextAttributes { m_capture = capture };
			// A later id, language or direction replaces an earlier one.
			foreach (Match match in s_reAttribute.Matches(capture.Value))
			{
				string strValue = match.Value.Substring(1);
				switch (match.Value[0])
				{
				case '#':
					attributes.Id = strValue;
					break;
				case '@':
					attributes.Language = strValue;
					break;
				case '.':
					attributes.Styles.Add(strValue);
					break;
				case '?':
					attributes.Macros.Add(new WikiTextMacro(strValue));
					break;
				case '>':
					attributes.Direction = strValue.Length == 0 ? WikiTextDirection.Ltr : WikiTextDirection.LtrEmbed;
					break;
				case '<':
					attributes.Direction = strValue.Length == 0 ? WikiTextDirection.Rtl : WikiTextDirection.RtlEmbed;
					break;
				}
			}
			return attributes;
		}

		const string c_strGroupName = "attributes";
		const string c_strAttribute = @"(?:\#[\w\-]+|@[A-Za-z]+(?:-[A-Za-z0-9]+)*|\.[\w\-]+|\?\w+(?:\(\(.*?\)\))?|<<|>>|<|>)";
		static readonly Regex s_reAttribute = new Regex(c_strAttribute, RegexOptions.CultureInvariant);

		readonly List<string> m_listStyles;
		readonly List<WikiTextMacro> m_listMacros;
		Capture m_capture;
		#endregion
	}
}
